// Starts MyDraw in the stand-in phone; touches come one a line on standard input (see README.md).
return WindowsPhone.Phone.Run(typeof(MyDraw.App).Assembly, System.Console.In);
