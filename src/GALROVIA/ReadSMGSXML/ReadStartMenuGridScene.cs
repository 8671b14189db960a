/*
 * Loads a start menu grid scene layout from an XML file, exposes its form size and four sections
 * (the GridView, its Selection image, the GridItem layer and the NoItems text) as structs, and
 * writes edited values back to the same file. Each section getter reruns an XPath query on the
 * loaded document, while each setter only stores a struct in a private field that Save reads. The
 * constructor fills those fields from the getters, so Save writes the file's own values unless a
 * setter replaced them. Save rebuilds the whole file from a fixed template rather than editing the
 * loaded document, so any attribute or element the template lacks is dropped.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Drawing;

namespace GALROVIA.ReadSMGSXML {
	public class ReadStartMenuGridScene {
		/// <summary>
		/// Parsed once in the constructor and not changed afterwards, so the getters keep returning
		/// the file as loaded, even after Save has rewritten it.
		/// </summary>
		private XmlDocument xmldoc;

        /// <summary>
        /// These five fields are what Save writes. The constructor fills them from the file, and
        /// only the property setters replace them.
        /// </summary>
        private Size _form;
        private StartMenuItemListAttributes _itemlist;
        private SelectionAttributes _selection;
        private GridItemAttributes _griditem;
        private NoTextAttributes _notextlayer;

        /// <summary>
        /// Sample scene showing the nesting the getters' XPath queries expect: the GridView holds
        /// the Selection Image first, then the GridItem Layer with a Normal Layer of Image and
        /// Text, then the NoItems Layer with one Text.
        /// </summary>
        string cpr =
@"
<Form Width='480' Height='800'>
	<StartMenu_GridScene ID='Scene'>

	    <GridView ID='Start Menu Items List' Top='0' Left='0' Width='480' Height='696' Columns='4' Scrollable='TRUE' HexagonGrid='TRUE' HorizontalWrapAround='TRUE'>

		    <Image ID='Selection' Left='-13' Top='-25' Width='155' Height='155' Opacity='0.4' Source='\Storage Card\My Documents\My Pictures\Selection\Green_Circle.png' />
    		 
		    <Layer ID='GridItem'  Width='145' Height='145' OnAction ='GridItemAction'>
			    <Layer ID='Normal'>
				    <Image ID='Image' Left='30'  Top='0' Width='74' Height='74' ScaleStyle='Fit' />
				    <Text  ID='Text'  Left='17' Top='80' Width='100' Height='75' FontFamily='Tahoma' FontSize='6' HorizontalAlignment='Center' VerticalAlignment='Top' Wrap='True' Trimming='EllipsisCharacter' ForeColor='#00FFFFFF' BackColor='#00000000' />
			    </Layer>
		    </Layer>

		    <Layer ID='NoItems'>
			    <Text ID='Text' Width='480' Height='40' FontFamily='Tahoma' FontSize='10' ForeColor='#00FFFFFF' Wrap='False' HorizontalAlignment='Center' Trimming='Character' InnerTextType='Resource'>shellres.dll,22596</Text>
		    </Layer>

	    </GridView>

	</StartMenu_GridScene>
</Form>
";

        /// <summary>
        /// The same layout on one line with numbered placeholders for String.Format. Any literal
        /// brace added here must be doubled, or Format throws. _w and _h are plain markers that
        /// Save replaces afterwards.
        /// </summary>
        string cprTemplate =
@"<Form Width=""_w"" Height=""_h""><StartMenu_GridScene ID=""Scene""><GridView ID=""Start Menu Items List"" Top=""{1}"" Left=""{0}"" Width=""{2}"" Height=""{3}"" Columns=""{4}"" Scrollable=""{5}"" HexagonGrid=""{6}"" HorizontalWrapAround=""{7}""><Image ID=""Selection"" Left=""{8}"" Top=""{9}"" Width=""{10}"" Height=""{11}"" Opacity=""{12}"" Source=""{13}"" /><Layer ID=""GridItem""  Width=""{14}"" Height=""{15}"" OnAction =""{16}""><Layer ID=""Normal""><Image ID=""Image"" Left=""{17}""  Top=""{18}"" Width=""{19}"" Height=""{20}"" ScaleStyle=""{21}"" /><Text  ID=""Text""  Left=""{22}"" Top=""{23}"" Width=""{24}"" Height=""{25}"" FontFamily=""{26}"" FontSize=""{27}"" HorizontalAlignment=""{28}"" VerticalAlignment=""{29}"" Wrap=""{30}"" Trimming=""{31}"" ForeColor=""{32}"" BackColor=""{33}"" /></Layer></Layer><Layer ID=""NoItems""><Text ID=""Text"" Width=""{34}"" Height=""{35}"" FontFamily=""{36}"" FontSize=""{37}"" ForeColor=""{38}"" Wrap=""{39}"" HorizontalAlignment=""{40}"" Trimming=""{41}"" InnerTextType=""{42}"">{43}</Text></Layer></GridView></StartMenu_GridScene></Form>";

        /// <summary>
        /// Path of the file loaded by the constructor. Save overwrites this same file.
        /// </summary>
        string dotCPR = String.Empty;

		public ReadStartMenuGridScene(string StartMenuGridScenCPRFile) {
            dotCPR = StartMenuGridScenCPRFile;

            byte[] byteArray = Encoding.ASCII.GetBytes(cpr);
            MemoryStream cprStream = new MemoryStream(byteArray);

            xmldoc = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the file are not fetched
            // while loading.
            xmldoc.XmlResolver = null;
            // A missing file or malformed XML throws here, before any field is filled.
            xmldoc.Load(StartMenuGridScenCPRFile);
            
            // Snapshot the form size and the four sections at load time so that Save has values
            // even if no setter is ever called. Assigning a property later replaces the snapshot,
            // but reading a section still returns the file's values.
            XmlNode form = xmldoc.SelectSingleNode("//Form");
            // The first Form element anywhere in the document must exist and carry integer Width
            // and Height. Otherwise this line throws, and so does the constructor.
            _form = new Size(int.Parse(form.Attributes["Width"].Value), int.Parse(form.Attributes["Height"].Value));
            _itemlist = this.StartMenuItemList;
            _selection = this.Selection;
            _griditem = this.GridItem;
            _notextlayer = this.NoText;
		}

        /// <summary>
        /// RECT holds the GridView's Left, Top, Width and Height. The flags stay raw strings such
        /// as "TRUE", so Save writes them back exactly as read.
        /// </summary>
        public struct StartMenuItemListAttributes {
            public Rectangle RECT;
            public string Columns;
            public string Scrollable;
            public string HexagonGrid;
            public string HorizontalWrapAround;
        }

        /// <summary>
        /// The highlight image drawn over the selected grid cell. Opacity is kept as text, so "0.4"
        /// round-trips without culture-dependent number formatting.
        /// </summary>
        public struct SelectionAttributes {
            public Rectangle RECT;
            public string Opacity;
            public string Source;
        }

        /// <summary>
        /// Template for one grid cell: SIZE and OnAction come from the GridItem Layer, and Image
        /// and Text come from its nested Normal layer.
        /// </summary>
        public struct GridItemAttributes {
            public Size SIZE;
            public string OnAction;
            public ImageAttributes Image;
            public TextAttributes Text;
        }

        public struct ImageAttributes {
            public Rectangle RECT;
            public string ScaleStyle;
        }

        public struct TextAttributes {
            public Rectangle RECT;
            public string FontFamily;
            public string FontSize;
            public string HorizontalAlignment;
            public string VerticalAlignment;
            public string Wrap;
            public string Trimming;
            public string ForeColor;
            public string BackColor;
        }

        /// <summary>
        /// The getter always sets RECT's X and Y to 0, and Save writes only Width and Height.
        /// VerticalAlignment and BackColor are never filled.
        /// </summary>
        public struct NoTextAttributes {
            public Rectangle RECT;
            public string FontFamily;
            public string FontSize;
            public string HorizontalAlignment;
            public string VerticalAlignment;
            public string Wrap;
            public string Trimming;
            public string ForeColor;
            public string BackColor;
            public string InnerTextType;
            public string Value;
        }

        /// <summary>
        /// Unlike the section properties, this getter returns the stored field, so a value set here
        /// reads back at once.
        /// </summary>
        public Size FormSize {
            get {
                return _form;
            }
            set {
                _form = value;
            }
        }

        public StartMenuItemListAttributes StartMenuItemList {
            get {
                StartMenuItemListAttributes result = new StartMenuItemListAttributes();
                
                // Only the first GridView is used. If none exists, the result keeps an empty
                // rectangle and null strings, and those flow into Save as they are.
                XmlNode gridView = xmldoc.SelectSingleNode("//GridView");

                if (gridView != null) {
                    // Rectangle takes x, y, width and height, so Left comes before Top. For
                    // example, Left='0' Top='0' Width='480' Height='696' gives (0, 0, 480, 696).
                    // Missing parts become 0, but a non-integer such as '74.5' throws.
                    result.RECT = new Rectangle(
                                    int.Parse((gridView.Attributes["Left"] != null) ? gridView.Attributes["Left"].Value : "0"),
                                    int.Parse((gridView.Attributes["Top"] != null) ? gridView.Attributes["Top"].Value : "0"),
                                    int.Parse((gridView.Attributes["Width"] != null) ? gridView.Attributes["Width"].Value : "0"),
                                    int.Parse((gridView.Attributes["Height"] != null) ? gridView.Attributes["Height"].Value : "0")
                    );
                    result.Columns = (gridView.Attributes["Columns"] != null) ? gridView.Attributes["Columns"].Value : "3";
                    result.Scrollable = (gridView.Attributes["Scrollable"] != null) ? gridView.Attributes["Scrollable"].Value : "TRUE";
                    result.HexagonGrid = (gridView.Attributes["HexagonGrid"] != null) ? gridView.Attributes["HexagonGrid"].Value : "TRUE";
                    result.HorizontalWrapAround = (gridView.Attributes["HorizontalWrapAround"] != null) ? gridView.Attributes["HorizontalWrapAround"].Value : "TRUE";
                }

                return result;
            }
            // To change one field, read the property, edit the copy, and assign it back. For
            // example, set Columns to "3" this way, and Save writes Columns="3" with every other
            // GridView value as read from the file.
            set {
                _itemlist = value;
            }
        }

        public SelectionAttributes Selection {
            get {
                SelectionAttributes result = new SelectionAttributes();

                // Selects the first Image that is a direct child of GridView, which is the
                // Selection image in the sample layout.
                XmlNode image = xmldoc.SelectSingleNode("//GridView/Image");

                if (image != null) {
                    // Negative offsets parse normally. For example, Left='-13' Top='-25' gives
                    // RECT.Left -13 and RECT.Top -25.
                    result.RECT = new Rectangle(
                                    int.Parse((image.Attributes["Left"] != null) ? image.Attributes["Left"].Value : "0"),
                                    int.Parse((image.Attributes["Top"] != null) ? image.Attributes["Top"].Value : "0"),
                                    int.Parse((image.Attributes["Width"] != null) ? image.Attributes["Width"].Value : "0"),
                                    int.Parse((image.Attributes["Height"] != null) ? image.Attributes["Height"].Value : "0")
                    ); 
                    result.Opacity = (image.Attributes["Opacity"] != null) ? image.Attributes["Opacity"].Value : "0.5";
                    // Source has no default. If the Selection Image exists without a Source
                    // attribute, this throws.
                    result.Source = image.Attributes["Source"].Value;
                }

                return result;                
            }
            set {
                _selection = value;
            }
        }

        public GridItemAttributes GridItem {
            get {
                GridItemAttributes result = new GridItemAttributes();

                // Takes the first direct child Layer of GridView in document order. This relies on
                // the GridItem Layer coming before NoItems. If NoItems came first, the Width
                // lookup below would find no attribute and throw.
                XmlNode layer = xmldoc.SelectSingleNode("//GridView/Layer");

                if (layer != null) {
                    // Width, Height and OnAction on the GridItem Layer are required. A missing one
                    // throws instead of falling back to a default.
                    result.SIZE = new Size(
                        int.Parse(layer.Attributes["Width"].Value),
                        int.Parse(layer.Attributes["Height"].Value)
                    );
                    result.OnAction = layer.Attributes["OnAction"].Value;

                    // This result is not null-checked. If the Normal layer has no Image, the next
                    // lines throw.
                    XmlNode itemImage = xmldoc.SelectSingleNode("//GridView/Layer/Layer/Image");

                    result.Image = new ImageAttributes();
                    result.Image.RECT = new Rectangle(
                                            int.Parse((itemImage.Attributes["Left"] != null) ? itemImage.Attributes["Left"].Value : "0"),
                                            int.Parse((itemImage.Attributes["Top"] != null) ? itemImage.Attributes["Top"].Value : "0"),
                                            int.Parse((itemImage.Attributes["Width"] != null) ? itemImage.Attributes["Width"].Value : "0"),
                                            int.Parse((itemImage.Attributes["Height"] != null) ? itemImage.Attributes["Height"].Value : "0")
                    ); 
                    result.Image.ScaleStyle = itemImage.Attributes["ScaleStyle"].Value;

                    XmlNode itemText = xmldoc.SelectSingleNode("//GridView/Layer/Layer/Text");

                    // result.Text needs no explicit construction because it is a struct field of
                    // result. Missing position parts become 0, as for the image.
                    result.Text.RECT = new Rectangle(
                                            int.Parse((itemText.Attributes["Left"] != null) ? itemText.Attributes["Left"].Value : "0"),
                                            int.Parse((itemText.Attributes["Top"] != null) ? itemText.Attributes["Top"].Value : "0"),
                                            int.Parse((itemText.Attributes["Width"] != null) ? itemText.Attributes["Width"].Value : "0"),
                                            int.Parse((itemText.Attributes["Height"] != null) ? itemText.Attributes["Height"].Value : "0")
                    ); 
                    // Only the two alignments have defaults ("Center"). Every other Text attribute
                    // here must be present, or this getter throws.
                    result.Text.FontFamily = itemText.Attributes["FontFamily"].Value;
                    result.Text.FontSize = itemText.Attributes["FontSize"].Value;
                    result.Text.HorizontalAlignment = (itemText.Attributes["HorizontalAlignment"] != null) ? itemText.Attributes["HorizontalAlignment"].Value : "Center";
                    result.Text.VerticalAlignment = (itemText.Attributes["VerticalAlignment"] != null) ? itemText.Attributes["VerticalAlignment"].Value : "Center";
                    result.Text.Wrap = itemText.Attributes["Wrap"].Value;
                    result.Text.Trimming = itemText.Attributes["Trimming"].Value;
                    result.Text.ForeColor = itemText.Attributes["ForeColor"].Value;
                    result.Text.BackColor = itemText.Attributes["BackColor"].Value;
                }

                return result;
            }
            set {
                _griditem = value;
            }
        }

        public NoTextAttributes NoText {
            get {
                NoTextAttributes result = new NoTextAttributes();

                // Selected by ID rather than position, so NoItems can appear anywhere in the file.
                XmlNode layerNoText = xmldoc.SelectSingleNode("//Layer[@ID=\"NoItems\"]/Text");

                if (layerNoText != null) {
                    result.RECT = new Rectangle(
                                    0,
                                    0,
                                    int.Parse(layerNoText.Attributes["Width"].Value),
                                    int.Parse(layerNoText.Attributes["Height"].Value)
                    ); 
                    // Every attribute read here is required, unlike the other sections, which fall
                    // back to defaults for some attributes.
                    result.FontFamily = layerNoText.Attributes["FontFamily"].Value;
                    result.FontSize = layerNoText.Attributes["FontSize"].Value;
                    result.ForeColor = layerNoText.Attributes["ForeColor"].Value;
                    result.Wrap = layerNoText.Attributes["Wrap"].Value;
                    result.HorizontalAlignment = layerNoText.Attributes["HorizontalAlignment"].Value;
                    result.Trimming = layerNoText.Attributes["Trimming"].Value;
                    result.InnerTextType = layerNoText.Attributes["InnerTextType"].Value;
                    // InnerText joins all text inside the element, so the resource reference or
                    // literal text is kept as one string and written back between the Text tags.
                    result.Value = layerNoText.InnerText;
                }

                return result;
            }
            set {
                _notextlayer = value;
            }
        }

        public string Save() {
            // The argument order must match placeholders {0} to {43} exactly, because moving one
            // shifts every later attribute. NoItems VerticalAlignment and BackColor have no slot,
            // so they are never written. The NoItems text is written with no Left or Top. Text
            // values are XML-escaped, so &, <, > and quotes in them read back unchanged.
            string formString = String.Format(cprTemplate,
                        _itemlist.RECT.Left.ToString(),
                        _itemlist.RECT.Top.ToString(),
                        _itemlist.RECT.Width.ToString(),
                        _itemlist.RECT.Height.ToString(),
                        SecurityElement.Escape(_itemlist.Columns),
                        SecurityElement.Escape(_itemlist.Scrollable),
                        SecurityElement.Escape(_itemlist.HexagonGrid),
                        SecurityElement.Escape(_itemlist.HorizontalWrapAround),
                        _selection.RECT.Left.ToString(),
                        _selection.RECT.Top.ToString(),
                        _selection.RECT.Width.ToString(),
                        _selection.RECT.Height.ToString(),
                        SecurityElement.Escape(_selection.Opacity),
                        SecurityElement.Escape(_selection.Source),
                        _griditem.SIZE.Width.ToString(),
                        _griditem.SIZE.Height.ToString(),
                        SecurityElement.Escape(_griditem.OnAction),
                        _griditem.Image.RECT.Left.ToString(),
                        _griditem.Image.RECT.Top.ToString(),
                        _griditem.Image.RECT.Width.ToString(),
                        _griditem.Image.RECT.Height.ToString(),
                        SecurityElement.Escape(_griditem.Image.ScaleStyle),
                        _griditem.Text.RECT.Left.ToString(),
                        _griditem.Text.RECT.Top.ToString(),
                        _griditem.Text.RECT.Width.ToString(),
                        _griditem.Text.RECT.Height.ToString(),
                        SecurityElement.Escape(_griditem.Text.FontFamily),
                        SecurityElement.Escape(_griditem.Text.FontSize),
                        SecurityElement.Escape(_griditem.Text.HorizontalAlignment),
                        SecurityElement.Escape(_griditem.Text.VerticalAlignment),
                        SecurityElement.Escape(_griditem.Text.Wrap),
                        SecurityElement.Escape(_griditem.Text.Trimming),
                        SecurityElement.Escape(_griditem.Text.ForeColor),
                        SecurityElement.Escape(_griditem.Text.BackColor),
                        _notextlayer.RECT.Width.ToString(),
                        _notextlayer.RECT.Height.ToString(),
                        SecurityElement.Escape(_notextlayer.FontFamily),
                        SecurityElement.Escape(_notextlayer.FontSize),
                        SecurityElement.Escape(_notextlayer.ForeColor),
                        SecurityElement.Escape(_notextlayer.Wrap),
                        SecurityElement.Escape(_notextlayer.HorizontalAlignment),
                        SecurityElement.Escape(_notextlayer.Trimming),
                        SecurityElement.Escape(_notextlayer.InnerTextType),
                        SecurityElement.Escape(_notextlayer.Value)
                        );

            // The form size has no numbered placeholder, so it is filled in after String.Format.
            // It comes from FormSize, which holds the file's Form size unless it was set since.
            // The attribute name and quotes are matched too, and escaped values hold no quotes,
            // so only the Form's own Width and Height are replaced.
            formString = formString.Replace("Width=\"_w\"", "Width=\"" + _form.Width.ToString() + "\"").Replace("Height=\"_h\"", "Height=\"" + _form.Height.ToString() + "\"");

            Debug.WriteLine("writing...");

            // Replacing the attributes clears a read-only flag, which would otherwise make opening
            // the file for writing below fail.
            FileInfo fileInfo = new FileInfo(dotCPR);
            fileInfo.Attributes = FileAttributes.Archive | FileAttributes.Normal;
            // This constructor overwrites the file rather than appending. No XML declaration is
            // written, because the template has none.
            using (StreamWriter sw = new StreamWriter(this.dotCPR)) {
                Debug.WriteLine(formString);

                sw.Write(formString);
            }

            Debug.WriteLine("done...");

            // Returns the same text that was written, so callers can show or check it without
            // reading the file again.
            return formString;
        }
	}
}
