using System;
using System.Drawing;
using GALROVIA.ReadSMGSXML;
using Xunit;

namespace VelviNo.Tests
{
    public class ReadStartMenuGridSceneTests
    {
        [Fact]
        public void ReadsEachSectionWithTheGridDefaults()
        {
            var scene = new ReadStartMenuGridScene(FormFile.Write());
            var list = scene.StartMenuItemList;
            Assert.Equal(new Rectangle(10, 20, 780, 400), list.RECT);
            Assert.Equal(new[] { "4", "FALSE", "FALSE", "False" }, new[] { list.Columns, list.Scrollable, list.HexagonGrid, list.HorizontalWrapAround });
            Assert.Equal(new Rectangle(-13, -25, 155, 150), scene.Selection.RECT);
            Assert.Equal("0.4", scene.Selection.Opacity);
            Assert.Equal("\\Green_Circle.png", scene.Selection.Source);
            var item = scene.GridItem;
            Assert.Equal(new Size(145, 145), item.SIZE);
            Assert.Equal("GridItemAction", item.OnAction);
            Assert.Equal(new Rectangle(30, 0, 74, 74), item.Image.RECT);
            Assert.Equal("Fit", item.Image.ScaleStyle);
            Assert.Equal(new Rectangle(17, 80, 100, 75), item.Text.RECT);
            Assert.Equal(new[] { "Tahoma", "6", "Center", "Center", "True", "EllipsisCharacter", "#00FFFFFF", "#00000000" },
                new[] { item.Text.FontFamily, item.Text.FontSize, item.Text.HorizontalAlignment, item.Text.VerticalAlignment, item.Text.Wrap, item.Text.Trimming, item.Text.ForeColor, item.Text.BackColor });
            var noText = scene.NoText;
            Assert.Equal(new Rectangle(0, 0, 480, 40), noText.RECT);
            Assert.Equal(new[] { "Tahoma", "10", "#00FFFFFF", "False", "Center", "Character", "Resource", "shellres.dll,22596" },
                new[] { noText.FontFamily, noText.FontSize, noText.ForeColor, noText.Wrap, noText.HorizontalAlignment, noText.Trimming, noText.InnerTextType, noText.Value });

            list = new ReadStartMenuGridScene(FormFile.Write("")).StartMenuItemList;
            Assert.Equal(new[] { "3", "TRUE", "TRUE", "TRUE" }, new[] { list.Columns, list.Scrollable, list.HexagonGrid, list.HorizontalWrapAround });
        }

        [Fact]
        public void LoadThenSaveKeepsWhatWasRead()
        {
            string path = FormFile.Write();
            var before = new ReadStartMenuGridScene(path);
            before.Save();
            var after = new ReadStartMenuGridScene(path);
            Assert.Equal(new Size(800, 480), after.FormSize);
            Assert.Equal(new Rectangle(10, 20, 780, 400), after.StartMenuItemList.RECT);
            Assert.Equal(before.StartMenuItemList, after.StartMenuItemList);
            Assert.Equal(before.Selection, after.Selection);
            Assert.Equal(before.GridItem, after.GridItem);
            Assert.Equal(before.NoText, after.NoText);
        }

        [Fact]
        public void SaveWritesWhatASetterAssigned()
        {
            string path = FormFile.Write();
            var scene = new ReadStartMenuGridScene(path);
            var selection = scene.Selection;
            selection.RECT = new Rectangle(1, 2, 3, 4);
            selection.Source = "\\Tom & \"Jerry\" <1>.png";
            scene.Selection = selection;
            scene.Save();
            Assert.Equal(selection, new ReadStartMenuGridScene(path).Selection);
        }

        [Fact]
        public void SelectionWithoutSourceThrows()
        {
            string path = FormFile.Write(selection: "");
            Assert.Throws<NullReferenceException>(() => new ReadStartMenuGridScene(path));
        }
    }
}
