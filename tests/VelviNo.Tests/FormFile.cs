using System.IO;

namespace VelviNo.Tests
{
    static class FormFile
    {
        // A 800x480 form whose grid sits at Left 10, Top 20 and is 400 high, two 145x145 rows.
        const string Text = "<Form Width='800' Height='480'><StartMenu_GridScene ID='Scene'>" +
            "<GridView ID='Start Menu Items List' Top='20' Left='10' Width='780' Height='400' {0}>" +
            "<Image ID='Selection' Left='-13' Top='-25' Width='155' Height='150' Opacity='0.4' {1}/>" +
            "<Layer ID='GridItem' Width='145' Height='145' OnAction='GridItemAction'><Layer ID='Normal'>" +
            "<Image ID='Image' Left='30' Top='0' Width='74' Height='74' ScaleStyle='Fit' />" +
            "<Text ID='Text' Left='17' Top='80' Width='100' Height='75' FontFamily='Tahoma' FontSize='6' Wrap='True' Trimming='EllipsisCharacter' ForeColor='#00FFFFFF' BackColor='#00000000' />" +
            "</Layer></Layer><Layer ID='NoItems'>" +
            "<Text ID='Text' Width='480' Height='40' FontFamily='Tahoma' FontSize='10' ForeColor='#00FFFFFF' Wrap='False' HorizontalAlignment='Center' Trimming='Character' InnerTextType='Resource'>shellres.dll,22596</Text>" +
            "</Layer></GridView></StartMenu_GridScene></Form>";

        public static string Write(string gridView = "Columns='4' Scrollable='FALSE' HexagonGrid='FALSE' HorizontalWrapAround='False'", string selection = "Source='\\Green_Circle.png' ")
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, string.Format(Text, gridView, selection));
            return path;
        }
    }
}
