using System;
using System.IO;
using System.Linq;
using GALROVIA.ReadSMGSXML;
using Xunit;

namespace VelviNo.Tests
{
    public class ProgramTests
    {
        [Fact]
        public void MainWindowOpensPortraitAndShowsColumnsByRowsTiles()
        {
            Program.portraitpath = FormFile.Write();
            Program.landscapepath = FormFile.Write("Columns='5'");
            using (var window = new MainWindow())
            {
                Assert.Equal("Portrait", window.FormBox.SelectedItem);
                Assert.Equal(4, window.ColumnsBox.Value);
                // 400 high in 145-high rows gives two rows.
                Assert.Equal(8, window.GridPanel.Controls.OfType<Item>().Count(item => item.Size.Width == 145 && item.Size.Height == 145));
                window.FormBox.SelectedIndex = 1;
                Assert.Equal(5, window.ColumnsBox.Value);
                Assert.Equal(10, window.GridPanel.Controls.Count);
            }
        }

        [Fact]
        public void SaveRewritesTheColumnsOfTheFile()
        {
            Program.portraitpath = FormFile.Write();
            using (var window = new MainWindow())
            {
                window.Show();
                window.ColumnsBox.Value = 6;
                window.SaveButton.PerformClick();
                Assert.Equal("6", new ReadStartMenuGridScene(Program.portraitpath).StartMenuItemList.Columns);
                Assert.Equal(12, window.GridPanel.Controls.Count);
            }
        }

        [Fact]
        public void CopyToCacheCopiesIntoTheProgramFolderAndReplacesAnEarlierCopy()
        {
            string source = Path.GetTempFileName();
            string folder = Path.GetFileName(Path.GetDirectoryName(new Uri(typeof(Program).Assembly.CodeBase).LocalPath));
            string cached = Path.Combine(Path.Combine("\\Windows\\GALROVIAAppData", folder), Path.GetFileName(source));
            File.WriteAllText(source, "first");
            Program.CopyToCache(source);
            Assert.Equal("first", File.ReadAllText(cached));
            File.WriteAllText(source, "second");
            Program.CopyToCache(source);
            Assert.Equal("second", File.ReadAllText(cached));
            File.Delete(cached);
        }
    }
}
