/*
 * Checks colour choice: a colour picked in the list picker applies only to strokes drawn after the
 * pick, and the converter gives empty text for a colour name it doesn't know.
 */
using System.Windows.Media;
using MyDraw.Utils;
using Xunit;
using static Touches;

public class ColourTests
{
    [Fact]
    public void PickedColourIsTheNextStrokesColour()
    {
        Fresh();
        // The first stroke is drawn before the pick, so it keeps the default black.
        Run(Line(1, 1, 2, 2) + "pick listPickerColors 红色\n" + Line(3, 3, 4, 4));
        var strokes = Helper.Load();
        Assert.Equal(Colors.Black, strokes[0].DrawingAttributes.Color);
        Assert.Equal(Color.FromArgb(255, 255, 0, 0), strokes[1].DrawingAttributes.Color);
    }

    [Fact]
    public void ConverterShowsAnUnknownNameAsEmptyText()
    {
        Assert.Equal("", new ConvertValueToString().Convert("Gold", typeof(string), null, null));
    }
}
