/*
 * Checks drawing on the main page by scripting touches through Touches.Run and reading back the
 * saved drawing with Helper.Load. Covers the start-up page and canvas, the points and pen of a
 * stroke, pen size steps, the mode ellipses, clearing, and keeping strokes through deactivation
 * and a restart.
 */
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using MyDraw;
using MyDraw.Utils;
using Xunit;
using static Touches;

public class DrawingTests
{
    [Fact]
    public void StartShowsTheManifestPageWithAnEmptyCanvas()
    {
        Fresh();
        Run("");
        Assert.IsType<MainPage>(Page);
        var ink = (InkPresenter)Page.FindName("myInkPresenter");
        Assert.Same(App.AppStrokeCollection, ink.Strokes);
        Assert.Empty(ink.Strokes);
    }

    [Fact]
    public void DrawingAddsAStrokeOfTheTouchedPointsInThePen()
    {
        Fresh();
        Run(Line(10, 10, 20, 20, 30, 25));
        var stroke = Assert.Single(Helper.Load());
        Assert.Equal(new[] { (10.0, 10.0), (20.0, 20.0), (30.0, 25.0) }, stroke.StylusPoints.Select(p => (p.X, p.Y)));
        Assert.Equal(Colors.Black, stroke.DrawingAttributes.Color);
        // A fresh start draws in black with width 3, the default pen.
        Assert.Equal(3, stroke.DrawingAttributes.Width);
    }

    [Fact]
    public void PenSizeGrowsForTheNextStrokeAndNeverFallsBelowTwo()
    {
        Fresh();
        // The first stroke keeps height 3; two appBarlarge taps make the next one 5.
        Run(Line(1, 1, 2, 2) + "tap appBarlarge\ntap appBarlarge\n" + Line(3, 3, 4, 4));
        Assert.Equal(new[] { 3.0, 5.0 }, Helper.Load().Select(s => s.DrawingAttributes.Height));
        // This second run goes on from the first run's statics; after three appBarSmall taps,
        // AppNum must be 2.
        Run("tap appBarSmall\ntap appBarSmall\ntap appBarSmall\n");
        Assert.Equal(2, App.AppNum);
    }

    [Theory]
    [InlineData("myStackPanelPoint", "pointErase")]
    [InlineData("myStackPanelStroke", "strokeErase")]
    [InlineData("myStackPanelDraw", "draw")]
    public void ModeTapFillsItsEllipseWhiteAndTheOthersGrey(string panel, string active)
    {
        // Fresh is skipped because the highlight doesn't depend on saved strokes. Tapping the
        // stroke panel first makes the draw case switch back instead of passing on the starting
        // state.
        Run("tap myStackPanelStroke\ntap " + panel);
        foreach (var name in new[] { "pointErase", "strokeErase", "draw" })
            Assert.Equal(name == active ? Colors.White : Colors.Gray, ((SolidColorBrush)((Ellipse)Page.FindName(name)).Fill).Color);
    }

    [Fact]
    public void ClearLeavesNothingForTheNextStart()
    {
        Fresh();
        Run(Line(1, 1, 2, 2));
        // Clearing happens in its own run, and the empty third run shows that the clear reached
        // storage, not just the canvas.
        Run("tap appBarDelete");
        Run("");
        Assert.Empty(App.AppStrokeCollection);
    }

    [Fact]
    public void DrawingIsKeptThroughDeactivationAndTheNextStart()
    {
        Fresh();
        // Both strokes, drawn before and after the deactivate/activate pair, must be on the canvas
        // of the next start.
        Run(Line(1, 1, 2, 2) + "deactivate\nactivate\n" + Line(3, 3, 4, 4));
        Run("");
        Assert.Equal(2, ((InkPresenter)Page.FindName("myInkPresenter")).Strokes.Count);
    }
}
