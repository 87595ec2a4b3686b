/*
 * Runs the drawing page: the finger draws ink strokes on an ink presenter, and two eraser modes
 * remove whole strokes or cut pieces out of them. The presenter's stroke list is the same
 * collection as App.AppStrokeCollection, which App saves and reloads, so every change on the page
 * is what gets persisted. The drawType string picks what the press and move handlers do, and the
 * three mode taps change it and call ControlShow to highlight the chosen mode. Pen colour and
 * width live in App.AppColor and App.AppNum, and are read only when a stroke starts. The
 * application bar saves a JPEG to the media library, loads a photo, clears the canvas or opens a
 * feedback mail.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using MyDraw.Utils;
using Microsoft.Phone.Controls;
using System.Windows.Media.Imaging;
using System.IO;
using Microsoft.Phone.Tasks;
using Microsoft.Xna.Framework.Media;

namespace MyDraw
{
    public partial class MainPage : PhoneApplicationPage
    {
        /// <summary>
        /// The stroke being drawn. A Draw press creates it and each move appends points to it.
        /// Release does not clear it, so it stays set until the next drawing press replaces it.
        /// </summary>
        protected Stroke NewStroke = null;
        /// <summary>
        /// The whole eraser path of the current StrokeErase drag. A press sets it and release sets
        /// it back to null, so moves with no active drag do nothing in that mode.
        /// </summary>
        protected StylusPointCollection erasePoints;
        /// <summary>
        /// Holds exactly "Draw", "PointErase" or "StrokeErase". The press, move and ControlShow
        /// code compare against these literal values, so a misspelt value behaves like none of the
        /// erasers.
        /// </summary>
        protected string drawType = "Draw";
        /// <summary>
        /// The point where the next PointErase hit test starts, so each move tests the path from
        /// here to the newest points.
        /// </summary>
        protected StylusPoint lastPoint;

        /// <summary>
        /// Stays false until the picker's items are set, so any selection change before that leaves
        /// App.AppColor alone. The flag guards the pen colour, not a background.
        /// </summary>
        protected bool isCanSelectColor = false;//是否允许修改背景颜色

        // Constructor
        public MainPage()
        {
            InitializeComponent();

            if (App.AppStrokeCollection != null)
            {
                // The presenter uses the App collection itself, so strokes added or removed here
                // are the ones App saves.
                myInkPresenter.Strokes = App.AppStrokeCollection;
            }
            this.InitColorsListPicker();
        }

        /// <summary>
        /// 初始化颜色选择ListPicker
        /// </summary>
        private void InitColorsListPicker()
        {
            // Each name must match a case in GetColorFromName, or it falls back to black.
            string[] colors = new string[] {
             "Black","White","Magenta","Purple","Teal","Lime","Brown","Pink","Orange","Blue","Red","Green"   
            };
            
            this.listPickerColors.DataContext = colors;
            isCanSelectColor = true;
        }

        private void SetPresenterClip()
        {
            RectangleGeometry r = new RectangleGeometry();
            // Uses the presenter's laid-out size; before layout both sizes are 0, which would clip
            // everything away.
            r.Rect = new Rect(0, 0, myInkPresenter.ActualWidth, myInkPresenter.ActualHeight);
            myInkPresenter.Clip = r;
        }

        private void myInkPresenter_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A StrokeErase press only starts the eraser path; no ink is added.
            if (drawType == "StrokeErase")
            {
                erasePoints = e.StylusDevice.GetStylusPoints(myInkPresenter);
                return;
            }

            if (drawType == "PointErase")
            {
                var points = e.StylusDevice.GetStylusPoints(myInkPresenter);
                // Only the final point of the press is kept as the start of the erase path.
                lastPoint = points[points.Count - 1];
                return;
            }

            // The canvas has its size by the first drawing press, so the clip is set here.
            SetPresenterClip();
            // Capture keeps move events arriving even when the finger leaves the presenter; the
            // clip hides ink drawn outside it.
            myInkPresenter.CaptureMouse();

            var stylusPoints = new StylusPointCollection();
            stylusPoints.Add(e.StylusDevice.GetStylusPoints(myInkPresenter));
            NewStroke = new Stroke(stylusPoints);
            // Width, height and colour are copied when the press happens. A later change of width
            // or colour applies only to strokes started after it.
            NewStroke.DrawingAttributes.Width = App.AppNum;
            NewStroke.DrawingAttributes.Height = App.AppNum;
            NewStroke.DrawingAttributes.Color = App.AppColor;

            App.AppStrokeCollection.Add(NewStroke);
            // Reassigning the collection makes the presenter show the App collection even if it
            // was null when the page was built.
            myInkPresenter.Strokes = App.AppStrokeCollection;
        }

        private void myInkPresenter_MouseMove(object sender, MouseEventArgs e)
        {
            if (drawType == "StrokeErase" && erasePoints != null)
            {
                erasePoints.Add(e.StylusDevice.GetStylusPoints(myInkPresenter));
                // Every move tests the whole path collected so far, from the press onward, against
                // all strokes.
                var strokes = myInkPresenter.Strokes.HitTest(erasePoints);
                if (strokes.Count > 0)
                {
                    foreach (var stroke in strokes)
                    {
                        // The removal happens in the presenter's collection, not in the hit list
                        // being looped over, so the loop stays valid.
                        myInkPresenter.Strokes.Remove(stroke);
                    }
                }
                return;
            }
           
            // A zero PressureFactor is taken to mean that no press has set a start point yet, so
            // erasing is skipped.
            if (drawType == "PointErase" && lastPoint.PressureFactor != 0)
            {
                var points = e.StylusDevice.GetStylusPoints(myInkPresenter);
                //应一个笔画的点都要修改，所以这后要在插入一个起点
                points.Insert(0, lastPoint);

                var hitStrokeCollection = myInkPresenter.Strokes.HitTest(points);
                if (hitStrokeCollection.Count > 0)
                {
                    foreach (var stroke in hitStrokeCollection)
                    {
                        // Each hit stroke is cut in two or dropped, depending on how many points
                        // survive at either end.
                        ProcessPointErase(stroke, points);
                    }
                }

                // The start point advances after every move, hit or not, so the next move tests
                // only the path the finger travelled.
                lastPoint = points[points.Count - 1];
                return;
            }
            if (NewStroke != null)
            {
                NewStroke.StylusPoints.Add(e.StylusDevice.GetStylusPoints(myInkPresenter));
            }
        }

        /// <summary>
        /// Replaces a hit stroke with a head piece, up to the first point the eraser path touches,
        /// and a tail piece, from the last one on, and drops what lies between. Only pieces that
        /// keep at least two points are added.
        /// </summary>
        private void ProcessPointErase(Stroke stroke, StylusPointCollection pointErasePoints)
        {
            Stroke headStroke = new Stroke();

            // The pieces carry the stroke's drawing attributes, so hit tests use the same pen
            // size.
            Stroke tmpStroke = new Stroke();
            tmpStroke.StylusPoints.Add(stroke.StylusPoints);
            headStroke.DrawingAttributes = stroke.DrawingAttributes;
            // Peels points off the front into the head while the head still misses the eraser. The
            // first point that makes the head touch it is discarded. The whole stroke hits, so the
            // loop always breaks before the copy runs empty.
            while (true)
            {
                var point = tmpStroke.StylusPoints[0];
                tmpStroke.StylusPoints.RemoveAt(0);
                headStroke.StylusPoints.Add(point);
                if (headStroke.HitTest(pointErasePoints))
                {
                    headStroke.StylusPoints.RemoveAt(headStroke.StylusPoints.Count - 1);
                    break;
                }
            }

            Stroke tailStroke = new Stroke();
            tmpStroke = new Stroke();
            tmpStroke.StylusPoints.Add(stroke.StylusPoints);
            tailStroke.DrawingAttributes = stroke.DrawingAttributes;
            // Peels from the back into the tail in the same way. Points are inserted at index 0 so
            // the tail keeps the original order.
            while (true)
            {
                var point = tmpStroke.StylusPoints[tmpStroke.StylusPoints.Count - 1];
                tmpStroke.StylusPoints.RemoveAt(tmpStroke.StylusPoints.Count - 1);
                tailStroke.StylusPoints.Insert(0, point);
                if (tailStroke.HitTest(pointErasePoints))
                {
                    tailStroke.StylusPoints.RemoveAt(0);
                    break;
                }
            }

            // For example, a stroke P0..P5 whose points P2 and P3 touch the eraser gives a head
            // P0,P1 and a tail P4,P5, so both pieces are kept. A one-point piece is discarded.
            if (headStroke.StylusPoints.Count > 1)
            {
                myInkPresenter.Strokes.Add(headStroke);
            }
            if (tailStroke.StylusPoints.Count > 1)
            {
                myInkPresenter.Strokes.Add(tailStroke);
            }

            // The original is removed after its pieces are added, so the cut stroke leaves no copy
            // behind.
            myInkPresenter.Strokes.Remove(stroke);
        }




        private void myInkPresenter_LostMouseCapture(object sender, MouseEventArgs e)
        {
            myInkPresenter.ReleaseMouseCapture();
        }

        private void appBarlarge_Click(object sender, EventArgs e)
        {
            // Width has no upper limit.
            App.AppNum++;
        }

        private void appBarSmall_Click(object sender, EventArgs e)
        {
            // The width never goes below 2. For example, 3 becomes 2, and further clicks keep it
            // at 2.
            if (App.AppNum > 2)
            {
                App.AppNum--;
            }
        }

        private void appBarDelete_Click(object sender, EventArgs e)
        {
            // Clears the saved file and the strokes, and drops child elements such as a loaded
            // photo. The presenter and App usually share one collection, so the second Clear may
            // find it already empty.
            Helper.Delete();
            App.AppStrokeCollection.Clear();
            myInkPresenter.Strokes.Clear();
            myInkPresenter.Children.Clear();
        }

        private void myInkPresenter_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            erasePoints = null;
        }

        void ControlShow()
        {
            // Turns the selected mode's shape white and the other two gray. An unknown mode leaves
            // every fill as it was.
            switch (drawType)
            {
                case "Draw":
                    draw.Fill = new SolidColorBrush(Colors.White);
                    pointErase.Fill = new SolidColorBrush(Colors.Gray);
                    strokeErase.Fill = new SolidColorBrush(Colors.Gray);
                    break;
                case "PointErase":
                    draw.Fill = new SolidColorBrush(Colors.Gray);
                    pointErase.Fill = new SolidColorBrush(Colors.White);
                    strokeErase.Fill = new SolidColorBrush(Colors.Gray);
                    break;
                case "StrokeErase":
                    draw.Fill = new SolidColorBrush(Colors.Gray);
                    pointErase.Fill = new SolidColorBrush(Colors.Gray);
                    strokeErase.Fill = new SolidColorBrush(Colors.White);
                    break;
                default:
                    break;
            }
        }

        private void listPickerColors_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isCanSelectColor)
            {
                // The new colour is used only for strokes pressed after this point.
                App.AppColor = GetColorFromName(this.listPickerColors.SelectedItem.ToString());
            }
        }

        /// <summary>
        /// 通过颜色字符串返回颜色
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private System.Windows.Media.Color GetColorFromName(string name)
        {
            // The names match the list built in InitColorsListPicker. Teal, Lime and Pink are
            // built from explicit fully opaque ARGB values, and any other name gives black.
            switch (name)
            {
                case "White":
                    return Colors.White;
                case "Black":
                    return Colors.Black;
                case "Magenta":
                    return Colors.Magenta;
                case "Purple":
                    return Colors.Purple;
                case "Teal":
                    return Color.FromArgb(255, 0, 128, 128);
                case "Lime":
                    return Color.FromArgb(255, 0, 255, 0);
                case "Brown":
                    return Colors.Brown;
                case "Pink":
                    return Color.FromArgb(255, 255, 192, 203);
                case "Orange":
                    return Colors.Orange;
                case "Blue":
                    return Colors.Blue;
                case "Red":
                    return Colors.Red;
                case "Green":
                    return Colors.Green;
                default:
                    return Colors.Black;
            }
        }

        private void myStackPanelDraw_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            drawType = "Draw";
            ControlShow();
        }

        private void myStackPanelPoint_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            drawType = "PointErase";
            ControlShow();
        }

        private void myStackPanelStroke_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            drawType = "StrokeErase";
            ControlShow();
        }

        private void appBarSave_Click(object sender, EventArgs e)
        {
            // Renders the presenter, with its strokes and any child image, into a bitmap at its
            // current size.
            var bmp = new WriteableBitmap(this.myInkPresenter, null);
            MemoryStream ms = new MemoryStream();
            bmp.SaveJpeg(ms, (int)myInkPresenter.ActualWidth, (int)myInkPresenter.ActualHeight, 0, 100);
            var mLibrary = new MediaLibrary();
            // The picture is named with the current time string. A non-null result is treated as a
            // successful save.
            var pic = mLibrary.SavePicture(DateTime.Now.ToString(), ms.GetBuffer());
            if (pic != null)
            {
                MessageBox.Show("成功保存到相册！");
            }
        }

        private void appOpen_Click(object sender, EventArgs e)
        {
            PhotoChooserTask pct = new PhotoChooserTask();
            pct.Completed += new EventHandler<PhotoResult>(pct_Completed);
            pct.Show();
        }

        void pct_Completed(object sender, PhotoResult e)
        {
            // A cancelled or failed choice leaves the canvas untouched.
            if (e.TaskResult == TaskResult.OK)
            {
                BitmapImage bit = new BitmapImage();
                bit.SetSource(e.ChosenPhoto);
                Image img = new Image();
                // The image is sized to the presenter, and UniformToFill fills that area while
                // keeping the photo's aspect ratio, cropping what overflows.
                img.Width = myInkPresenter.ActualWidth;
                img.Height = myInkPresenter.ActualHeight;
                img.Stretch = System.Windows.Media.Stretch.UniformToFill;
                img.Source = bit;
                // Loading a photo discards the current drawing, including the saved file, before
                // the image is added as a child.
                Helper.Delete();
                myInkPresenter.Strokes.Clear();
                App.AppStrokeCollection.Clear();
                myInkPresenter.Children.Add(img);
            }
        }

        private void appMail_Click(object sender, EventArgs e)
        {
            // Opens a prefilled feedback mail; the user still has to send it.
            EmailComposeTask email = new EmailComposeTask();
            email.To = "feedback@drawapp.example";
            email.Subject = "画图工具反馈";
            email.Show();
        }
    }
}
