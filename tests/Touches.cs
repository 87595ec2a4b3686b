using System;
using System.IO;
using System.Linq;
using System.Windows;
using Microsoft.Phone.Controls;
using MyDraw;
using MyDraw.Utils;
using WindowsPhone;
using Xunit;

// The app keeps its drawing in one file and its state in statics, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives MyDraw in the stand-in phone with touch lines, as the example does.</summary>
static class Touches
{
    // Isolated storage and the picture folder go under a home of the tests' own.
    static Touches() => Environment.SetEnvironmentVariable("HOME", Directory.CreateTempSubdirectory().FullName);

    /// <summary>Starts the app on a blank canvas: no saved drawing.</summary>
    public static void Fresh() => Helper.Delete();

    /// <summary>Runs the app through the script and returns what it printed.</summary>
    public static string Run(string script)
    {
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Assert.Equal(0, Phone.Run(typeof(App).Assembly, new StringReader(script)));
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    /// <summary>A finger down at the first point, moved through the others, lifted at the last.</summary>
    public static string Line(params double[] xy)
    {
        var points = Enumerable.Range(0, xy.Length / 2).Select(i => $"myInkPresenter {xy[2 * i]} {xy[2 * i + 1]}\n").ToList();
        return "down " + points[0] + string.Concat(points.Skip(1).Select(p => "move " + p)) + "up " + points[^1];
    }

    public static FrameworkElement Page => (FrameworkElement)((PhoneApplicationFrame)Application.Current.RootVisual).Content;
}
