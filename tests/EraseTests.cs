/*
 * Checks both erase modes: strokes are drawn, a mode panel is tapped, an erasing path is dragged,
 * and the saved strokes are inspected. Points builds evenly spaced coordinate pairs for Line; for
 * example, Points(21, 0, 100, 10, 0) gives x 0, 10, …, 200 at y 100.
 */
using System.Linq;
using System.Windows.Ink;
using MyDraw.Utils;
using Xunit;
using static Touches;

public class EraseTests
{
    static double[] Points(int count, int x, int y, int dx, int dy) =>
        Enumerable.Range(0, count).SelectMany(i => new double[] { x + i * dx, y + i * dy }).ToArray();

    [Fact]
    public void StrokeEraseRemovesOnlyTheStrokesItsPathCrosses()
    {
        Fresh();
        // The erase path ends at x 100, so it crosses the stroke at x 50 but not the one at x 200.
        Run(Line(50, 0, 50, 300) + Line(200, 0, 200, 300) + "tap myStackPanelStroke\n" + Line(0, 100, 80, 120, 100, 150));
        Assert.Equal(200, Assert.Single(Helper.Load()).StylusPoints[0].X);
    }

    [Fact]
    public void EraseAfterComingBackToTheAppIsSaved()
    {
        Fresh();
        // The erase comes after a deactivate/activate cycle, and it must still empty the saved
        // file.
        Run(Line(50, 0, 50, 300) + "deactivate\nactivate\ntap myStackPanelStroke\n" + Line(0, 100, 100, 100));
        Assert.Empty(Helper.Load());
    }

    [Fact]
    public void PointEraseCutsTheStrokeInTwoAroundThePath()
    {
        Fresh();
        // The appBarlarge tap before drawing gives the stroke width 4, and both pieces must keep
        // it.
        Run("tap appBarlarge\n" + Line(Points(21, 0, 100, 10, 0)) + "tap myStackPanelPoint\n" + Line(100, 50, 100, 150));
        var pieces = Helper.Load();
        Assert.Equal(2, pieces.Count);
        Assert.All(pieces, p => Assert.Equal(4, p.DrawingAttributes.Width));
        Assert.All(pieces.SelectMany(p => p.StylusPoints), p => Assert.True(p.X < 95 || p.X > 105));
        // The point at x 100 is gone, so one piece starts at 0 and the other starts at the next
        // point, 110.
        Assert.Equal(new[] { 0.0, 110 }, pieces.Select(p => p.StylusPoints[0].X).OrderBy(x => x));
    }

    [Fact]
    public void PointEraseAlongTheStrokeKeepsNoTouchedPoint()
    {
        Fresh();
        Run(Line(Points(21, 0, 100, 10, 0)) + "tap myStackPanelPoint\n" + Line(60, 100, 140, 100));
        var pieces = Helper.Load().Select(p => (p.StylusPoints.First().X, p.StylusPoints.Last().X)).OrderBy(p => p);
        // The path covers x 60 to 140, and what is left runs from 0 to 50 and from 150 to 200.
        Assert.Equal(new[] { (0.0, 50.0), (150.0, 200.0) }, pieces);
    }

    [Fact]
    public void PointEraseTestsOnlyThePathTheFingerTravelled()
    {
        Fresh();
        // The path runs along y 0 and then down x 300, never near the stroke at x 150. A straight
        // line from (0,0) to (300,300) would cross it at (150,150), so all 11 points must stay.
        Run(Line(Points(11, 150, 100, 0, 10)) + "tap myStackPanelPoint\n" + Line(0, 0, 300, 0, 300, 300));
        Assert.Equal(11, Assert.Single(Helper.Load()).StylusPoints.Count);
    }
}
