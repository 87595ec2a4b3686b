/*
 * Checks saving the canvas to the picture library, opening a photo as the new background, and the
 * feedback mail. Pictures lists the Saved Pictures folder so that a test can diff its contents
 * before and after a run. Decode reads a file back as RGB bytes, and AssertPixel accepts a pixel
 * whose channels are each within 47 of the expected values.
 */
using System;
using System.IO;
using System.Linq;
using MyDraw.Utils;
using StbImageSharp;
using StbImageWriteSharp;
using Xunit;
using static Touches;

public class PictureTests
{
    static string[] Pictures()
    {
        // DoNotVerify returns the path even if the folder doesn't exist yet, and a missing folder
        // counts as no pictures.
        var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures, Environment.SpecialFolderOption.DoNotVerify), "Saved Pictures");
        return Directory.Exists(folder) ? Directory.GetFiles(folder) : new string[0];
    }

    static ImageResult Decode(string path) => ImageResult.FromMemory(File.ReadAllBytes(path), StbImageSharp.ColorComponents.RedGreenBlue);

    static void AssertPixel(ImageResult image, int x, int y, int r, int g, int b)
    {
        // Each pixel takes three bytes, in row order; pixel (200, 103) in a 480-wide image starts
        // at 3*(103*480+200) = 148920.
        var i = 3 * (y * image.Width + x);
        Assert.True(new[] { r - image.Data[i], g - image.Data[i + 1], b - image.Data[i + 2] }.All(d => Math.Abs(d) < 48), $"pixel {x},{y}");
    }

    [Fact]
    public void SaveKeepsTheCanvasAsANewPictureEachTime()
    {
        Fresh();
        var before = Pictures();
        // Six appBarlarge taps widen the red line at y 100 enough to cover y 103, while y 110
        // stays white.
        var output = Run("pick listPickerColors 红色\n" + string.Concat(Enumerable.Repeat("tap appBarlarge\n", 6)) + Line(50, 100, 400, 100) + "tap appBarSave\ntap appBarSave\n");
        var saved = Pictures().Except(before).ToArray();
        // Saving the same canvas twice must give two separate files.
        Assert.Equal(2, saved.Length);
        Assert.Contains("成功保存到相册！", output);
        var image = Decode(saved[0]);
        Assert.Equal((480, 800), (image.Width, image.Height));
        AssertPixel(image, 200, 103, 255, 0, 0);
        AssertPixel(image, 200, 110, 255, 255, 255);
    }

    [Fact]
    public void OpenedPhotoStartsANewDrawingCoveringTheCanvas()
    {
        // Red, blue and green bands: covering 480 by 800 centred, only the blue middle shows.
        var photo = Path.GetTempFileName();
        var rgb = Enumerable.Range(0, 100 * 50).SelectMany(i => i % 100 < 30 ? new byte[] { 255, 0, 0 } : i % 100 < 70 ? new byte[] { 0, 0, 255 } : new byte[] { 0, 255, 0 }).ToArray();
        using (var file = File.Create(photo))
            new ImageWriter().WritePng(rgb, 100, 50, StbImageWriteSharp.ColorComponents.RedGreenBlue, file);
        Fresh();
        var before = Pictures();
        // The stroke drawn before opening the photo is dropped, so only the one drawn over the
        // photo is saved.
        Run(Line(1, 1, 2, 2) + "tap appOpen\n" + photo + "\n" + Line(10, 700, 400, 700) + "tap appBarSave\n");
        Assert.Equal(10, Assert.Single(Helper.Load()).StylusPoints[0].X);
        var image = Decode(Pictures().Except(before).Single());
        AssertPixel(image, 2, 2, 0, 0, 255);
        AssertPixel(image, 477, 797, 0, 0, 255);
        // The new stroke is drawn over the photo in the default black.
        AssertPixel(image, 200, 700, 0, 0, 0);
    }

    [Fact]
    public void CancelledChooserLeavesTheDrawing()
    {
        Fresh();
        // Both an empty reply and a path that doesn't exist leave the earlier stroke in place.
        Run(Line(1, 1, 2, 2) + "tap appOpen\n\ntap appOpen\nno such file.png\n");
        Assert.Single(Helper.Load());
    }

    [Fact]
    public void FeedbackComposesAMailToTheDevelopers()
    {
        // Fresh isn't needed here because composing the mail doesn't touch the drawing.
        var output = Run("tap appMail");
        Assert.Contains("To: feedback@drawapp.example", output);
        Assert.Contains("Subject: 画图工具反馈", output);
    }
}
