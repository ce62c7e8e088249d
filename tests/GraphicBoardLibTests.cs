/*
 * Checks the board view model without a window: the document type it takes from a file name, the
 * page list Open builds from numbered PNG images in a folder, and how PageSelectAction turns a
 * zero-based position into the collection's selected page. Both folder tests make a fresh
 * temporary directory, fill it with empty images and delete it in finally, so a failing assertion
 * still removes it.
 */
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.IO;
using GraphicBoardLib.ViewModel;
using libGraphicBoardCtrl;
using Xunit;

/// <summary>
/// The board views' shared MainViewModel (part 003), which loads under Mono without WPF.
/// </summary>
public class GraphicBoardLibTests
{
    [Fact]
    public void DocTypeComesFromTheFileExtension()
    {
        var vm = new MainViewModel();
        // The extension is matched without regard to case, since the uppercase .PPTX still gives
        // Pptx; a path with no extension gives ERR.
        vm.GetDocType(@"C:\docs\lesson.PPTX");
        Assert.Equal(DocType.Pptx, vm.DocType);
        vm.GetDocType("/docs/notes.docx");
        Assert.Equal(DocType.Word, vm.DocType);
        vm.GetDocType("/docs/notes.pdf");
        Assert.Equal(DocType.PDF, vm.DocType);
        vm.GetDocType("/docs/notes");
        Assert.Equal(DocType.ERR, vm.DocType);
    }

    [Fact]
    public void OpenListsOnePageForEachPageImage()
    {
        string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(dir);
        try
        {
            // Page 4 is left out, and the assertion below expects pages 1 to 3 only, so the pages
            // are read from 1 up to the first gap and 5.png is never listed.
            foreach (int page in new[] { 1, 2, 3, 5 })
                File.WriteAllBytes(Path.Combine(dir, page + ".png"), new byte[0]);
            var vm = new MainViewModel();

            vm.Open("/docs/notes.pdf", dir, DocType.PDF);

            Assert.Equal(new[] { 1, 2, 3 }, vm.Collection.Select(p => p.Index));
            Assert.Equal(dir, vm.ImageDir);
            Assert.Equal(DocType.PDF, vm.DocType);
            // Open builds the page list but selects none of its pages.
            Assert.Null(vm.Collection.SelectedObject);

            // Without PowerPoint running the presentation has no pages.
            vm.Open("/docs/lesson.ppt", "", DocType.Pptx);
            Assert.Empty(vm.Collection);
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void PageSelectActionSelectsByZeroBasedPosition()
    {
        string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(dir);
        try
        {
            File.WriteAllBytes(Path.Combine(dir, "1.png"), new byte[0]);
            File.WriteAllBytes(Path.Combine(dir, "2.png"), new byte[0]);
            var vm = new MainViewModel();
            vm.Open("/docs/notes.pdf", dir, DocType.PDF);
            var changed = new List<string>();
            ((INotifyPropertyChanged)vm.Collection).PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            // CurPageAction starts at -1; with two pages, position 1 selects the page whose Index
            // is 2 and raises SelectedObject, while position 2 is past the end and clears the
            // selection, as does 0 followed by -1.
            Assert.Equal(-1, vm.CurPageAction);
            vm.PageSelectAction(1);
            Assert.Equal(2, vm.Collection.SelectedObject.Index);
            Assert.Contains("SelectedObject", changed);
            vm.PageSelectAction(2);
            Assert.Null(vm.Collection.SelectedObject);
            vm.PageSelectAction(0);
            vm.PageSelectAction(-1);
            Assert.Null(vm.Collection.SelectedObject);
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }
}
