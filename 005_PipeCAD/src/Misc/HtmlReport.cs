/*
 * Builds an HTML report of the current project and writes it to disk, with optional PNG plan
 * drawings saved beside it. Generate opens the shared StreamWriter and calls GenerateHTMLHeader,
 * which writes the whole document in order: styles, title and date, project properties, bill of
 * materials, and then, per floor, per visible detector and per visible pipe run, the calculated
 * results, pipe and hole tables and an optional rendered plan. All HTML output goes through _sw,
 * so the writer methods only work while Generate has it open. The _oddRow flag is shared by every
 * table-writing method to alternate row shading. Drawings project each 3D position to 2D as (X+Z,
 * -Y-Z) and fit it into a canvas 1200 pixels wide.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows.Shapes;
using PipeCAD.Languages;
using System.IO;
using System.Windows;
using PipeCAD.Core;
using PipeCAD.CadObjects;
using PipeCAD.Drawings;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace PipeCAD.Misc
{
    public class HtmlReport
    {
        /// <summary>
        /// Writer for the report file. It is created in Generate and closed there on success or
        /// failure, and every other writing method expects it to be open.
        /// </summary>
        private StreamWriter _sw;
        /// <summary>
        /// Report path without its extension (directory + "\\" + file name). Image file names are
        /// built by appending a timestamp and suffix to it, which keeps the PNGs in the same folder
        /// as the HTML so the relative &lt;img&gt; src written with only the file name resolves.
        /// </summary>
        private string _imgfilename;
        /// <summary>
        /// Row-shading toggle shared by CalculateBOM, ShowPipeDescription, PrintPipeDataTable and
        /// PrintHoleDataTable. true means the next row is written as a plain &lt;tr&gt;, false as
        /// &lt;tr class='blueRow'&gt;, and each row flips it. AddBOM, AddPipeInformation and
        /// AddHolesInformation set it back to true so each table starts with a plain row.
        /// </summary>
        private bool _oddRow = true;
        #region Styles

        /// <summary>
        /// Writes an inline &lt;style&gt; block into the &lt;head&gt;. The class names it defines
        /// (projectHeader, resultsTable, blueRow, alignRight, alignCenter, detectorText, pipeText)
        /// are the ones the table and text writers below put on their elements, so renaming a class
        /// here means renaming it at those call sites too.
        /// </summary>
        private void AddStyles()
        {
            _sw.WriteLine("<style type='text/css'>");
            _sw.WriteLine("h1");
            _sw.WriteLine("{");
            _sw.WriteLine("font-size: 20px;");
            _sw.WriteLine("background-color: #3b4c7e;");
            _sw.WriteLine("color: #FFFFFF;");			
            _sw.WriteLine("line-height: 100px;");
            _sw.WriteLine("font-family: Verdana, Arial;");
            _sw.WriteLine("font-weight: bold;");
            _sw.WriteLine("margin-bottom: 10px;");
            _sw.WriteLine("text-align: center;");
            _sw.WriteLine("vertical-align: middle;");
            _sw.WriteLine("}");
            _sw.WriteLine("h2");
            _sw.WriteLine("{");
            _sw.WriteLine("font-size: 16px;");
            _sw.WriteLine("color: #3b4c7e;");
            _sw.WriteLine("font-family: Verdana, Arial;");
            _sw.WriteLine("margin: 40px;");
            _sw.WriteLine("text-align: center;");
            _sw.WriteLine("}");
            _sw.WriteLine("h3");
            _sw.WriteLine("{");
            _sw.WriteLine("font-size: 16px;");
            _sw.WriteLine("color: #3b4c7e;");
            _sw.WriteLine("font-family: Verdana, Arial;");
            _sw.WriteLine("margin: 40px;");
            _sw.WriteLine("text-align: left;");
            _sw.WriteLine("text-decoration: underline;");
            _sw.WriteLine("}");
            _sw.WriteLine("h4");
            _sw.WriteLine("{");
            _sw.WriteLine("font-size: 14px;");
            _sw.WriteLine("color: #3b4c7e;");
            _sw.WriteLine("font-family: Verdana, Arial;");
            _sw.WriteLine("margin: 10px;");
            _sw.WriteLine("padding-left: 10px;");
            _sw.WriteLine("text-align: left;");
            _sw.WriteLine("}");
            _sw.WriteLine("h5");
            _sw.WriteLine("{");
            _sw.WriteLine("font-size: 14px;");
            _sw.WriteLine("color: #3b4c7e;");
            _sw.WriteLine("font-family: Verdana, Arial;");
            _sw.WriteLine("margin: 10px;");
            _sw.WriteLine("padding-left: 10px;");
            _sw.WriteLine("text-align: left;");
            _sw.WriteLine("}");
            _sw.WriteLine(".projectHeader");
            _sw.WriteLine("{");
            _sw.WriteLine("border: 1px solid #3b4c7e;");
            _sw.WriteLine("padding: 10px;");
            _sw.WriteLine("font-family: Verdana, Arial;");
            _sw.WriteLine("margin: 10px;");
            _sw.WriteLine("}");
            _sw.WriteLine(".resultsTable");
            _sw.WriteLine("{");
            _sw.WriteLine("border: 1px solid #3b4c7e;");
            _sw.WriteLine("font-family: Verdana, Arial;");
            _sw.WriteLine("font-size: 11px;");
            _sw.WriteLine("margin: 10px;");
            _sw.WriteLine("margin-left: 0px;");
            _sw.WriteLine("padding: 10px;");
            _sw.WriteLine("}");
            _sw.WriteLine("td");
            _sw.WriteLine("{");
            _sw.WriteLine("padding: 5px;");
            _sw.WriteLine("font-size: 12px;");
            _sw.WriteLine("}");
            _sw.WriteLine("th");
            _sw.WriteLine("{");
            _sw.WriteLine("font-size: 12px;");
            _sw.WriteLine("padding-left: 5px;");
            _sw.WriteLine("padding-right: 5px;");
            _sw.WriteLine("padding-top: 5px;");
            _sw.WriteLine("padding-bottom: 5px;");
            _sw.WriteLine("background: #3b4c7e;");
            _sw.WriteLine("color: white;");
            _sw.WriteLine("font-weight: bold;");
            _sw.WriteLine("}");
            _sw.WriteLine(".blueRow");
            _sw.WriteLine("{");
            _sw.WriteLine("background: #b9d8f4;");
            _sw.WriteLine("}");
            _sw.WriteLine(".alignRight");
            _sw.WriteLine("{");
            _sw.WriteLine("text-align: right;");
            _sw.WriteLine("}");
            _sw.WriteLine(".alignCenter");
            _sw.WriteLine("{");
            _sw.WriteLine("text-align: center;");
            _sw.WriteLine("}");
            _sw.WriteLine(".detectorText");
            _sw.WriteLine("{");
            _sw.WriteLine("font-family: Verdana, Arial;");
            _sw.WriteLine("font-size: 12px;");
            _sw.WriteLine("margin: 10px;");
            _sw.WriteLine("padding-left: 10px;");
            _sw.WriteLine("padding-bottom: 20px;");
            _sw.WriteLine("line-height: 20px;");
            _sw.WriteLine("}");
            _sw.WriteLine(".messageText");
            _sw.WriteLine("{");
            _sw.WriteLine("font-family: Verdana, Arial;");
            _sw.WriteLine("font-size: 12px;");
            _sw.WriteLine("font-weight: bold;");
            _sw.WriteLine("margin: 10px;");
            _sw.WriteLine("padding-left: 5px;");
            _sw.WriteLine("}");
            _sw.WriteLine(".pipeText");
            _sw.WriteLine("{");
            _sw.WriteLine("font-family: Verdana, Arial;");
            _sw.WriteLine("font-size: 12px;");
            _sw.WriteLine("margin: 10px;");
            _sw.WriteLine("padding-left: 10px;");
            _sw.WriteLine("line-height: 20px;");
            _sw.WriteLine("padding-bottom: 20px;");
            _sw.WriteLine("}");

            _sw.WriteLine("</style>");
        }

        #endregion

        #region project header

        private void AddProjectHeader()
        {
            _sw.WriteLine("<div class='projectHeader'>");

            _sw.WriteLine("<table>");
            _sw.WriteLine("<tr>");
            _sw.WriteLine("<td><b>" + Translator.GetString("PROJ_PROPS_COMPANYNAME", "Company name") + ": </b></td>");
            _sw.WriteLine("<td>" + ProjProperties.Singleton.CompanyName + "</td>");
            _sw.WriteLine("</tr><tr>");
            _sw.WriteLine("<td><b>" + Translator.GetString("PROJ_PROPS_ADDRESS", "Address") + ": </b></td>");
            _sw.WriteLine("<td>" + ProjProperties.Singleton.Address1 + "</td>");           
            _sw.WriteLine("</tr><tr>");
            _sw.WriteLine("<td></td>");
            _sw.WriteLine("<td>" + ProjProperties.Singleton.Address2 + "</td>");
            _sw.WriteLine("</tr><tr>");
            _sw.WriteLine("<td></td>");
            _sw.WriteLine("<td>" + ProjProperties.Singleton.Address3 + "</td>");
            _sw.WriteLine("</tr><tr>");
            _sw.WriteLine("<td></td>");
            _sw.WriteLine("<td>" + ProjProperties.Singleton.Address4 + "</td>");
            _sw.WriteLine("</tr><tr>");
            _sw.WriteLine("<td><b>" + Translator.GetString("PROJ_PROPS_PHONE", "Phone number") + ": </b></td>");
            _sw.WriteLine("<td>" + ProjProperties.Singleton.PhoneNumber + "</td>");
            _sw.WriteLine("</tr><tr>");
            _sw.WriteLine("<td><b>" + Translator.GetString("PROJ_PROPS_CONTACTNAME", "Contact name") + ": </b></td>");
            _sw.WriteLine("<td>" + ProjProperties.Singleton.ContactName + "</td>");
            _sw.WriteLine("</tr><tr>");
            _sw.WriteLine("<td><b>" + Translator.GetString("PROJ_PROPS_CONTACTTITLE", "Contact title") + ": </b></td>");
            _sw.WriteLine("<td>" + ProjProperties.Singleton.ContactTitle + "</td>");
            _sw.WriteLine("</tr><tr>");

            // Full-width horizontal rule row that splits the company block from the project block.
            _sw.WriteLine("</tr><td colspan='2'><hr></td></tr>");


            _sw.WriteLine("<td><b>" + Translator.GetString("PROJ_PROPS_NAME", "Project name") + ": </b></td>");
            _sw.WriteLine("<td>" + ProjProperties.Singleton.ProjectName + "</td>");
            _sw.WriteLine("</tr><tr>");
            _sw.WriteLine("<td><b>" + Translator.GetString("PROJ_PROPS_NUMBER", "Project number") + ": </b></td>");
            _sw.WriteLine("<td>" + ProjProperties.Singleton.ProjectNumber + "</td>");
            _sw.WriteLine("</tr><tr>");
            _sw.WriteLine("<td><b>" + Translator.GetString("PROJ_PROPS_ACCOUNT", "Project account") + ": </b></td>");
            _sw.WriteLine("<td>" + ProjProperties.Singleton.ProjectAccount + "</td>");
            _sw.WriteLine("</tr><tr>");
            _sw.WriteLine("<td><b>" + Translator.GetString("PROJ_PROPS_DESCRIPTION", "Project description") + ": </b></td>");
            _sw.WriteLine("<td>" + ProjProperties.Singleton.Description + "</td>");
            _sw.WriteLine("</tr><tr>");

            // Second full-width rule, this time between the project block and the
            // location/designer/installer block.
            _sw.WriteLine("</tr><td colspan='2'><hr></td></tr>");

            _sw.WriteLine("<td><b>" + Translator.GetString("PROJ_PROPS_LOCATION", "Location") + ": </b></td>");
            _sw.WriteLine("<td>" + ProjProperties.Singleton.Location + "</td>");
            _sw.WriteLine("</tr><tr>");
            _sw.WriteLine("<td><b>" + Translator.GetString("PROJ_PROPS_DESIGNER", "Designer") + ": </b></td>");
            _sw.WriteLine("<td>" + ProjProperties.Singleton.Designer + "</td>");
            _sw.WriteLine("</tr><tr>");
            _sw.WriteLine("<td><b>" + Translator.GetString("PROJ_PROPS_INSTALLER", "Installer") + ": </b></td>");
            _sw.WriteLine("<td>" + ProjProperties.Singleton.Installer + "</td>");
            _sw.WriteLine("</tr>");

            _sw.WriteLine("</table>");
            _sw.WriteLine("</div>");
        }

        #endregion

        #region Bill of materials


		/// <summary>
		/// Writes the bill-of-materials section: a heading, then a table whose header row names
		/// Description, Part number and Quantity. CalculateBOM fills the body rows, so it must run
		/// after the header row and before the table is closed.
		/// </summary>
		private void AddBOM()
		{
			// Reset so the first BOM row written by ShowPipeDescription or CalculateBOM is
			// unshaded.
			_oddRow = true;

			_sw.WriteLine("<h3>" + Translator.GetString("MENUITEM_BILLOFMATERIALS","Bill of materials")+ "</h3>");
			_sw.WriteLine("<div class='projectHeader'>");
                     
            _sw.WriteLine("<table>");
            
			_sw.WriteLine("<tr>");
            _sw.WriteLine("<th>" + Translator.GetString("BOM_DESCRIPTION", "Description") + "</th>");
            _sw.WriteLine("<th>" + Translator.GetString("BOM_PARTNUMBER", "Part number") + "</th>");
            _sw.WriteLine("<th>" + Translator.GetString("BOM_QUANTITY", "Quantity") + "</th>");
            _sw.WriteLine("</tr>");

			CalculateBOM();

            _sw.WriteLine("</table>");			

			_sw.WriteLine("</div>");
		}
		

		#endregion

		/// <summary>
		/// Writes the whole HTML document, not only the head. It opens with styles, title and date,
		/// then the project header and BOM. Next it asks the user whether to embed images and walks
		/// the main tree view: each top-level item is a floor, each visible child is a detector,
		/// and each visible grandchild is a pipe run. Pipe runs are reported only if they have
		/// pipes in the matching results database and a positive integer Tag. Any exception is
		/// passed up to Generate.
		/// </summary>
		private void GenerateHTMLHeader()
		{
			try
			{
                MainWindow mainWindow = MainWindow.Singleton;
				bool imageOnHTML = false;
                _sw.WriteLine("<HTML>");
                _sw.WriteLine("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\" />");
                _sw.WriteLine("<HEAD>");                
                _sw.WriteLine("<TITLE>PipeCAD Report</TITLE>");

                AddStyles();
                
                _sw.WriteLine("</HEAD>");
                _sw.WriteLine("<BODY>");

                // An empty project name is shown as "untitled.pl" in the title so the heading is
                // never blank.
                if (ProjProperties.Singleton.ProjectName == string.Empty)
                {
                    _sw.WriteLine("<H1> PipeCAD - " + Translator.GetString("PROJ_PROPS_NAME", "Project Name") + ": untitled.pl</H1>");
                }
                else
                {
                    _sw.WriteLine("<H1> PipeCAD - " + Translator.GetString("PROJ_PROPS_NAME", "Project Name") + ": " + ProjProperties.Singleton.ProjectName + "</H1>");
                }

                // Date order follows the language setting: month first for US, day first
                // otherwise, both with 24-hour time.
                if (Translator.Singleton.IsUSLanguage)
                {
                    _sw.WriteLine("<H2>" + DateTime.Now.ToString("MM/dd/yyyy HH:mm") + "</H2>");
                }
                else
                {
                    _sw.WriteLine("<H2>" + DateTime.Now.ToString("dd/MM/yyyy HH:mm") + "</H2>");
                }

				AddProjectHeader();
				AddBOM();

				List<ResultsObjectDatabase> resDb = Pipecad.Singleton.ResultsDatabaseList;
				PipecadObjectDatabase objectsDb = Pipecad.Singleton.ObjectsDatabase;

				// Asks the user once whether to embed plan images. The answer controls both the
				// per-detector drawings and the legend at the end.
				if(ErrorMsg.ShowQuestion(ErrorMsg.ErrorType.ERR_IMAGE_ON_HTML))
				{
					imageOnHTML = true;
				}

				// Counter appended to each plan image name. Two images written in the same second
				// get different file names, because the timestamp only goes down to seconds.
				int nImageIndex =0;
				foreach (TreeViewItem floorItem in mainWindow.mainTreeView.Items)
				{
					_sw.WriteLine("<H3>" + Translator.GetString("MENUITEM_FLOOR", "Floor") + ": " + floorItem.Header + "</H3>");

					foreach (TreeViewItem item in floorItem.Items)
					{
						if (item.Visibility == System.Windows.Visibility.Visible)
						{
							_sw.WriteLine("<H4>" + Translator.GetString("MENUITEM_DETECTOR", "Detector") + ": " + item.Header + "</H4>");
							// Maps the tree item back to its detector object. Results are then
							// matched by reference equality against each results database's
							// detector, so a detector with no results database gets only its
							// heading.
							DetectorObject detector = objectsDb.GetDetectorFromPipeRun(item);
							foreach (ResultsObjectDatabase db in resDb)
							{
								if (db.GetDetector() == detector)
								{
									AddDetectorInformation(detector, db);

									foreach (TreeViewItem layer in item.Items)
									{
										// A pipe run is listed only if it is visible, has at least
										// one object in this results database, and its Tag, read
										// as an int, is above zero. The cast throws if Tag is not
										// a boxed int.
										if ((layer.Visibility == System.Windows.Visibility.Visible) && (db.GetPipeDatabase(layer).Count > 0) && ((int)layer.Tag > 0))
										{
											_sw.WriteLine("<H5>" + Translator.GetString("MENUITEM_PIPE", "Pipe") + ": " + layer.Header + "</H5>");

											AddPipeInformation(layer, db);
                                            AddHolesInformation(layer, db);			
										}
									}

									if (imageOnHTML)
									{
										// Off-screen canvas that DrawPipes fills and sizes: it
										// sets Width to 1200 and Height from the drawing's aspect
										// ratio, and those sizes are then used for the bitmap.
										Canvas result = new Canvas();
										DrawPipes(db, result);

										System.Windows.Size rSize = new System.Windows.Size(result.Width,result.Height);
										// Standard code by Microsorft tutorials - Use the measure and arrange and render target
										result.Measure(rSize);
										// WPF elements have no layout until Measure and Arrange
										// run, and RenderTargetBitmap would then draw nothing
										// positioned. The size cast to int truncates, for example
										// a height of 628.57 becomes 628 pixels.
										result.Arrange(new Rect(rSize));

										
										RenderTargetBitmap rtb = new RenderTargetBitmap((int)rSize.Width,(int)rSize.Height,96d,96d,PixelFormats.Default);
										rtb.Render(result);
										

										// Image name is the report base name, a yyMMddHHmmss
										// timestamp, an underscore and the running index, with a
										// .png extension.
										string finalfilename = _imgfilename + System.DateTime.Now.ToString("yyMMddHHmmss") + "_" + nImageIndex + ".png";

										using(FileStream outStream = new FileStream(finalfilename,FileMode.Create))
										{
											PngBitmapEncoder encoder = new PngBitmapEncoder();
											encoder.Frames.Add(BitmapFrame.Create(rtb));
											encoder.Save(outStream);
										}

										_sw.WriteLine("<div class='resultsTable'>");
										_sw.WriteLine("<img src=\"" + System.IO.Path.GetFileName(finalfilename) + "\"  />");
										_sw.WriteLine("</div>");

										nImageIndex++;
									}
								}
							}
						}

                        // Written after every child of a floor, including hidden detectors that
                        // produced no other output.
                        _sw.WriteLine("<hr/>");
						
					}
				}

				if (imageOnHTML)
				{
                    AddLegend();
				}

                _sw.WriteLine("</BODY>");
                _sw.WriteLine("</HTML>");
            }
			catch (Exception)
			{
				throw;
			}
		}

        /// <summary>
        /// Builds a fixed 200×180 legend canvas of sample shapes in the current object colours,
        /// each with a translated label to its right. It renders the canvas to
        /// "&lt;base&gt;&lt;timestamp&gt;_legend.png" the same way as the plan images and embeds
        /// it. Each row sits about 20 pixels below the previous one, from the detector square at y
        /// 15 down to the triangle at y 150.
        /// </summary>
        private void AddLegend()
        {
            Canvas legend = new Canvas();
            Polygon polygon = new Polygon();

            // Detector swatch: a 10×10 closed square starting at (15,15). The fifth point repeats
            // the first to close the outline.
            Point dp = new Point(15d, 15d);
            polygon.Points.Add(new Point(dp.X, dp.Y));
            polygon.Points.Add(new Point(dp.X, dp.Y + 10));
            polygon.Points.Add(new Point(dp.X + 10, dp.Y + 10));
            polygon.Points.Add(new Point(dp.X + 10, dp.Y));
            polygon.Points.Add(new Point(dp.X, dp.Y));

            polygon.Stroke = ObjectColors.Instance.Detector.DefaultColor;
            polygon.Fill = ObjectColors.Instance.Detector.DefaultBrush.Clone();
            polygon.StrokeThickness = 2;
            legend.Children.Add(polygon);

            TextBlock lblDetector = new TextBlock();
            lblDetector.Text = Translator.GetString("MENUITEM_DETECTOR", "Detector");
            lblDetector.Margin = new Thickness(40, 10, 0, 0);
            lblDetector.HorizontalAlignment = HorizontalAlignment.Left;
            lblDetector.VerticalAlignment = VerticalAlignment.Top;
            legend.Children.Add(lblDetector);

            Line line1 = new Line();
            line1.X1 = 10;
            line1.X2 = 30;
            line1.Y1 = 38;
            line1.Y2 = 38;
            line1.Stroke = ObjectColors.Instance.Outline.DefaultColor;
            line1.StrokeThickness = 2;
            legend.Children.Add(line1);

            TextBlock lblOutline = new TextBlock();
            lblOutline.Text = Translator.GetString("MENUITEM_OUTLINE", "Outline");
            lblOutline.Margin = new Thickness(40, 30, 0, 0);
            lblOutline.HorizontalAlignment = HorizontalAlignment.Left;
            lblOutline.VerticalAlignment = VerticalAlignment.Top;
            legend.Children.Add(lblOutline);

            Line line = new Line();
            line.X1 = 10;
            line.X2 = 30;
            line.Y1 = 58;
            line.Y2 = 58;
            line.Stroke = ObjectColors.Instance.Pipe.DefaultColor;
            line.StrokeThickness = 2;  
            legend.Children.Add(line);

            TextBlock lblPipe = new TextBlock();
            lblPipe.Text = Translator.GetString("MENUITEM_PIPE", "Pipe");
            lblPipe.Margin = new Thickness(40, 50, 0, 0);
            lblPipe.HorizontalAlignment = HorizontalAlignment.Left;
            lblPipe.VerticalAlignment = VerticalAlignment.Top;
            legend.Children.Add(lblPipe);

            // Hole and endcap swatches are 8-pixel circles placed by Margin at x 16, so their
            // centres fall near x 20, the middle of the 10–30 line samples above.
            Ellipse dot = new Ellipse();
            dot.Width = 8;
            dot.Height = 8;
            dot.Margin = new Thickness(16, 72, 0, 0);
            dot.Stroke = ObjectColors.Instance.Hole.DefaultColor;
            dot.StrokeThickness = 2;
            dot.Fill = ObjectColors.Instance.Hole.DefaultBrush.Clone();
            legend.Children.Add(dot);

            TextBlock lblSamplingHole = new TextBlock();
            lblSamplingHole.Text = Translator.GetString("MENUITEM_HOLE", "Hole");
            lblSamplingHole.Margin = new Thickness(40, 70, 0, 0);
            lblSamplingHole.HorizontalAlignment = HorizontalAlignment.Left;
            lblSamplingHole.VerticalAlignment = VerticalAlignment.Top;
            legend.Children.Add(lblSamplingHole);

            Ellipse cap = new Ellipse();
            cap.Width = 8;
            cap.Height = 8;
            cap.Margin = new Thickness(16, 94, 0, 0);
            cap.Stroke = ObjectColors.Instance.Endcap.DefaultColor;
            cap.StrokeThickness = 2;
            cap.Fill = ObjectColors.Instance.Endcap.DefaultBrush.Clone();
            legend.Children.Add(cap);

            TextBlock lblCap = new TextBlock();
            lblCap.Text = Translator.GetString("MENUITEM_ENDCAP", "Endcap");
            lblCap.Margin = new Thickness(40, 90, 0, 0);
            lblCap.HorizontalAlignment = HorizontalAlignment.Left;
            lblCap.VerticalAlignment = VerticalAlignment.Top;
            legend.Children.Add(lblCap);

            // Quadrilateral swatch spanning x 17–23 and y 110–120, drawn in the ancillary colour
            // and labelled with the heater box text.
            Polygon ancillary = new Polygon();
            Point ap = new Point(10, 110);
            ancillary.Points.Add(new Point(ap.X + 7, ap.Y + 8));
            ancillary.Points.Add(new Point(ap.X + 13, ap.Y + 10));
            ancillary.Points.Add(new Point(ap.X + 13, ap.Y));
            ancillary.Points.Add(new Point(ap.X + 7, ap.Y + 2));
            ancillary.Points.Add(new Point(ap.X + 7, ap.Y + 8));

            ancillary.Stroke = ObjectColors.Instance.Ancillary.DefaultColor;
            ancillary.Fill = ObjectColors.Instance.Ancillary.DefaultBrush.Clone();
            ancillary.StrokeThickness = 2;
            legend.Children.Add(ancillary);

            TextBlock lblCover = new TextBlock();
            lblCover.Text = Translator.GetString("MENUITEM_HEATERBOX", "Heater Box");
            lblCover.Margin = new Thickness(40, 110, 0, 0);
            lblCover.HorizontalAlignment = HorizontalAlignment.Left;
            lblCover.VerticalAlignment = VerticalAlignment.Top;
            legend.Children.Add(lblCover);

            // Rectangle swatch 15×8 at (12,133), also in the ancillary colour and also labelled
            // with the heater box text.
            Polygon heater = new Polygon();
            Point hp = new Point(12, 133);
            heater.Points.Add(new Point(hp.X + 15, hp.Y));
            heater.Points.Add(new Point(hp.X, hp.Y));
            heater.Points.Add(new Point(hp.X, hp.Y + 8));
            heater.Points.Add(new Point(hp.X + 15, hp.Y + 8));
            heater.Points.Add(new Point(hp.X + 15, hp.Y));

            heater.Stroke = ObjectColors.Instance.Ancillary.DefaultColor;
            heater.Fill = ObjectColors.Instance.Ancillary.DefaultBrush.Clone();
            heater.StrokeThickness = 2;
            legend.Children.Add(heater);

            TextBlock lblHeater = new TextBlock();
            lblHeater.Text = Translator.GetString("MENUITEM_HEATERBOX", "Heater Box");
            lblHeater.Margin = new Thickness(40, 130, 0, 0);
            lblHeater.HorizontalAlignment = HorizontalAlignment.Left;
            lblHeater.VerticalAlignment = VerticalAlignment.Top;
            legend.Children.Add(lblHeater);

            // Triangle swatch with apex at (20,150) and base from (15,160) to (25,160), labelled
            // as condensation trap.
            Polygon condensationTrap = new Polygon();
            Point cp = new Point(15, 150);
            condensationTrap.Points.Add(new Point(cp.X + 5, cp.Y));
            condensationTrap.Points.Add(new Point(cp.X + 10, cp.Y + 10));
            condensationTrap.Points.Add(new Point(cp.X, cp.Y + 10));
            condensationTrap.Points.Add(new Point(cp.X + 5, cp.Y));

            condensationTrap.Stroke = ObjectColors.Instance.Ancillary.DefaultColor;
            condensationTrap.Fill = ObjectColors.Instance.Ancillary.DefaultBrush.Clone();
            condensationTrap.StrokeThickness = 2;
            legend.Children.Add(condensationTrap);

            TextBlock lblTrap = new TextBlock();
            lblTrap.Text = Translator.GetString("MENUITEM_CONDENSATIONTRAP", "Condensation Trap");
            lblTrap.Margin = new Thickness(40, 150, 0, 0);
            lblTrap.HorizontalAlignment = HorizontalAlignment.Left;
            lblHeater.VerticalAlignment = VerticalAlignment.Top;
            legend.Children.Add(lblTrap);

            // Standard code by Microsorft tutorials - Use the measure and arrange and render target
            System.Windows.Size rSize = new System.Windows.Size(200, 180);
            legend.Measure(rSize);
            legend.Arrange(new Rect(rSize));

            RenderTargetBitmap rtb = new RenderTargetBitmap((int)rSize.Width, (int)rSize.Height, 96d, 96d, PixelFormats.Default);
            rtb.Render(legend);

            string finalfilename = _imgfilename + System.DateTime.Now.ToString("yyMMddHHmmss") + "_legend.png";

            using (FileStream outStream = new FileStream(finalfilename, FileMode.Create))
            {
                PngBitmapEncoder encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(rtb));
                encoder.Save(outStream);
            }

            _sw.WriteLine("<div class='resultsTable'>");
            _sw.WriteLine("<img src=\"" + System.IO.Path.GetFileName(finalfilename) + "\"  />");
            _sw.WriteLine("</div>");
        }

		/// <summary>
		/// Running min/max tracker. Callers start minimum at double.MaxValue and maximum at
		/// double.MinValue, so the first value sets both. For example feeding 5, then -2, then 9
		/// leaves minimum -2 and maximum 9. A value equal to a bound changes nothing.
		/// </summary>
		private void GetMargins(double value, ref double minimum, ref double maximum)
		{
			if (value < minimum)
			{
				minimum = value;
			}
			if (value > maximum)
			{
				maximum = value;
			}
		}

		/// <summary>
		/// Draws one hole, endcap or capillary marker and its label on the plan. The dot is
		/// Granularity×scale wide (at least 4 px) with its top-left offset by 1.5 granularity. When
		/// the dot is exactly one granularity wide, its centre lands on the 2-granularity offset
		/// that pipe lines use, so holes sit on their pipes. Example: granularity 10 and scale 1
		/// give a 10-px dot from 15 to 25, centred at 20.
		/// </summary>
		private void AddHoleToGrid(HoleObject hole, double scale, double left, double up, Canvas gridLayout)
		{
			Ellipse dot = new Ellipse();

			// Same oblique projection as everywhere in this file: X+Z across and -(Y+Z) down. For
			// example (10, 20, 5) maps to (15, -25). The minus makes larger Y appear higher on the
			// canvas.
			Point dp = new Point(hole.StartPosition.X + hole.StartPosition.Z, -hole.StartPosition.Y - hole.StartPosition.Z);
			dot.Width = Math.Max(Zoomer.Singleton.Granularity * scale, 4);
			dot.Height = Math.Max(Zoomer.Singleton.Granularity * scale, 4);
			dot.VerticalAlignment = VerticalAlignment.Top;
			dot.HorizontalAlignment = HorizontalAlignment.Left;
			dot.Margin = new Thickness((dp.X - left + 1.5f * Zoomer.Singleton.Granularity) * scale,
						(dp.Y - up + 1.5f * Zoomer.Singleton.Granularity) * scale, 0, 0);
			if (hole is EndcapObject)
			{
				dot.Stroke = ObjectColors.Instance.Endcap.DefaultColor;
				System.Windows.Media.SolidColorBrush eclr = ObjectColors.Instance.Endcap.DefaultBrush.Clone();
				// Brushes are cloned before the 40% opacity is set, so the shared default brush in
				// ObjectColors is not altered.
				eclr.Opacity = 0.4;
				dot.Fill = eclr;
			}
			else
			{
				dot.Stroke = ObjectColors.Instance.Hole.DefaultColor;
				System.Windows.Media.SolidColorBrush hclr = ObjectColors.Instance.Hole.DefaultBrush.Clone();
				hclr.Opacity = 0.4;
				dot.Fill = hclr;
			}
			dot.StrokeThickness = 2;
			gridLayout.Children.Add(dot);

			// Label letter follows the object type: E for endcap, C for capillary, H for any other
			// hole. It is followed by the hole index, offset one granularity right and down from
			// the dot's corner, in the dot's stroke colour.
			TextBlock tb = new TextBlock();
			if (hole is EndcapObject)
			{
				tb.Text = "E : " + hole.Index;
			}
            else if (hole is CapillaryObject)
            {
                tb.Text = "C : " + hole.Index;
            }
            else
            {
                tb.Text = "H : " + hole.Index;
            }
			tb.Margin = new Thickness((dp.X - left + 2.5f * Zoomer.Singleton.Granularity) * scale,
					(dp.Y - up + 2.5f * Zoomer.Singleton.Granularity) * scale, 0, 0);
			tb.HorizontalAlignment = HorizontalAlignment.Left;
			tb.VerticalAlignment = VerticalAlignment.Top;
			tb.FontSize = 10;
			tb.Foreground = dot.Stroke;
			gridLayout.Children.Add(tb);
		}

		/// <summary>
		/// Draws an ancillary symbol chosen by type: a quadrilateral for heater boxes, a rectangle
		/// for external filters, and a triangle for anything else. Vertices are offsets in
		/// granularity units from the projected start point, then scaled. Stroke and fill are taken
		/// from the object's own DrawingFigure, which is cast to Polygon and throws if it is
		/// another shape.
		/// </summary>
		private void AddAncillaryToGrid(AncillaryObject ancillary, double scale, double left, double up, Canvas gridLayout)
		{
			Polygon tri = (Polygon)ancillary.DrawingFigure;
			Polygon dtri = new Polygon();

			Point dp = new Point(ancillary.StartPosition.X + ancillary.StartPosition.Z, -ancillary.StartPosition.Y - ancillary.StartPosition.Z);
			if (ancillary is HeaterBoxObject)
			{
				dtri.Points.Add(new Point((dp.X - left + 1.5f * Zoomer.Singleton.Granularity) * scale, (dp.Y - up + 2.5f * Zoomer.Singleton.Granularity) * scale));
				dtri.Points.Add(new Point((dp.X - left + 2.5f * Zoomer.Singleton.Granularity) * scale, (dp.Y - up + 3 * Zoomer.Singleton.Granularity) * scale));
				dtri.Points.Add(new Point((dp.X - left + 2.5f * Zoomer.Singleton.Granularity) * scale, (dp.Y - up + 1 * Zoomer.Singleton.Granularity) * scale));
				dtri.Points.Add(new Point((dp.X - left + 1.5f * Zoomer.Singleton.Granularity) * scale, (dp.Y - up + 1.5f * Zoomer.Singleton.Granularity) * scale));
				dtri.Points.Add(new Point((dp.X - left + 1.5f * Zoomer.Singleton.Granularity) * scale, (dp.Y - up + 2.5f * Zoomer.Singleton.Granularity) * scale));
			}
			else if (ancillary is ExternalFilterObject)
            {
                dtri.Points.Add(new Point((dp.X - left + 3 * Zoomer.Singleton.Granularity) * scale, (dp.Y - up + 1.5f * Zoomer.Singleton.Granularity) * scale));
                dtri.Points.Add(new Point((dp.X - left + 1 * Zoomer.Singleton.Granularity) * scale, (dp.Y - up + 1.5f * Zoomer.Singleton.Granularity) * scale));
                dtri.Points.Add(new Point((dp.X - left + 1 * Zoomer.Singleton.Granularity) * scale, (dp.Y - up + 2.5f * Zoomer.Singleton.Granularity) * scale));
				dtri.Points.Add(new Point((dp.X - left + 3 * Zoomer.Singleton.Granularity) * scale, (dp.Y - up + 2.5f * Zoomer.Singleton.Granularity) * scale));
				dtri.Points.Add(new Point((dp.X - left + 3 * Zoomer.Singleton.Granularity) * scale, (dp.Y - up + 1.5f * Zoomer.Singleton.Granularity) * scale));
			}
			else
			{
				dtri.Points.Add(new Point((dp.X - left + 2 * Zoomer.Singleton.Granularity) * scale, (dp.Y - up + 1.5f * Zoomer.Singleton.Granularity) * scale));
				dtri.Points.Add(new Point((dp.X - left + 2.5f * Zoomer.Singleton.Granularity) * scale, (dp.Y - up + 2.5f * Zoomer.Singleton.Granularity) * scale));
				dtri.Points.Add(new Point((dp.X - left + 1.5f * Zoomer.Singleton.Granularity) * scale, (dp.Y - up + 2.5f * Zoomer.Singleton.Granularity) * scale));
				dtri.Points.Add(new Point((dp.X - left + 2 * Zoomer.Singleton.Granularity) * scale, (dp.Y - up + 1.5f * Zoomer.Singleton.Granularity) * scale));
			}

			dtri.Stroke = tri.Stroke;			
			dtri.Fill = tri.Fill;			
			dtri.StrokeThickness = 2;
			gridLayout.Children.Add(dtri);
		}

		/// <summary>
		/// Draws the pipes and holes of one T-piece branch using scale and offsets already computed
		/// by the outer DrawPipes. It recurses into nested T-pieces, whose two branches each carry
		/// their own pipe and hole lists. An exception ends drawing of the current list without any
		/// message, and the outer drawing continues.
		/// </summary>
		private void DrawPipes(List<CadObject> pipeDatabase, List<CadObject> holeDatabase, double scale, double left, double up, Canvas gridLayout)
		{
			try
			{
				foreach (CadObject cad in pipeDatabase)
				{
					if (cad is PipeObject)
					{
						PipeObject pipe = (PipeObject)cad;
						Line dline = new Line();

						Point s = new Point(pipe.StartPosition.X + pipe.StartPosition.Z, -pipe.StartPosition.Y - pipe.StartPosition.Z);
						Point e = new Point(pipe.EndPosition.X + pipe.EndPosition.Z, -pipe.EndPosition.Y - pipe.EndPosition.Z);
						dline.X1 = (s.X - left + 2 * Zoomer.Singleton.Granularity) * scale;
						dline.X2 = (e.X - left + 2 * Zoomer.Singleton.Granularity) * scale;
						dline.Y1 = (s.Y - up + 2 * Zoomer.Singleton.Granularity) * scale;
						dline.Y2 = (e.Y - up + 2 * Zoomer.Singleton.Granularity) * scale;
						dline.Stroke = ObjectColors.Instance.Pipe.DefaultColor;
						dline.StrokeThickness = 2;
						gridLayout.Children.Add(dline);

						TextBlock tb = new TextBlock();
						tb.Text = "P : " + pipe.Section.ToString();
						// Section label is placed 5 px right of and below the midpoint of the
						// drawn line. For a line from (0,0) to (100,40) that puts it at (55,25).
						tb.Margin = new Thickness((dline.X2 - dline.X1) / 2 + dline.X1 + 5, (dline.Y2 - dline.Y1) / 2 + dline.Y1 + 5, 0, 0);
						tb.HorizontalAlignment = HorizontalAlignment.Left;
						tb.VerticalAlignment = VerticalAlignment.Top;
						tb.FontSize = 10;
						tb.Foreground = ObjectColors.Instance.Pipe.DefaultColor;
						gridLayout.Children.Add(tb);
					}
				}

				foreach (CadObject cad in holeDatabase)
				{
					if (cad is HoleObject)
					{
						AddHoleToGrid((HoleObject)cad, scale, left, up, gridLayout);
					}
					else if (cad is TpieceObject)
					{
						TpieceObject tpiece = (TpieceObject)cad;
						DrawPipes(tpiece.PipeDatabase1, tpiece.HoleDatabase1, scale, left, up, gridLayout);
						DrawPipes(tpiece.PipeDatabase2, tpiece.HoleDatabase2, scale, left, up, gridLayout);
					}
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Extends the bounding box with the start and end points of every pipe in a T-piece
		/// branch, recursing into nested T-pieces. Hole positions are not included, only the pipe
		/// ends they sit on.
		/// </summary>
		private void GetMargins(List<CadObject> pipeDatabase, List<CadObject> holeDatabase, ref double left, ref double right, ref double up, ref double down)
		{
			foreach (CadObject cad in pipeDatabase)
			{
				if (cad is PipeObject)
				{
					PipeObject pipe = (PipeObject)cad;
					Point s = new Point(pipe.StartPosition.X + pipe.StartPosition.Z, -pipe.StartPosition.Y - pipe.StartPosition.Z);
					GetMargins(s.X, ref left, ref right);
					GetMargins(s.Y, ref up, ref down);
					s = new Point(pipe.EndPosition.X + pipe.EndPosition.Z, -pipe.EndPosition.Y - pipe.EndPosition.Z);
					GetMargins(s.X, ref left, ref right);
					GetMargins(s.Y, ref up, ref down);
				}
			}

			foreach (CadObject cad in holeDatabase)
			{
				if(cad is TpieceObject)
				{
					TpieceObject tpiece = (TpieceObject)cad;
					GetMargins(tpiece.PipeDatabase1, tpiece.HoleDatabase1, ref left, ref right, ref up, ref down);
					GetMargins(tpiece.PipeDatabase2, tpiece.HoleDatabase2, ref left, ref right, ref up, ref down);					
				}
			}			
		}

		/// <summary>
		/// Draws one detector's plan in two passes. The first pass grows a bounding box over the
		/// detector, every pipe (including T-piece branches) and the outlines drawable on the
		/// detector's layer. From that box it derives scale and canvas size. The second pass draws
		/// the detector, outlines, pipes, holes and ancillaries in that order, so later items paint
		/// over earlier ones. Errors are shown in a message box.
		/// </summary>
		private void DrawPipes(ResultsObjectDatabase resultsDatabase, Canvas gridLayout)
		{
			try
			{


				gridLayout.Children.Clear();

				double left = double.MaxValue;
				double right = double.MinValue;
				double up = double.MaxValue;
				double down = double.MinValue;

				DetectorObject detector = resultsDatabase.GetDetector();
				Point p = new Point(detector.StartPosition.X + detector.StartPosition.Z, -detector.StartPosition.Y - detector.StartPosition.Z);

				GetMargins(p.X, ref left, ref right);
				GetMargins(p.Y, ref up, ref down);

				for (int i = 0; i < resultsDatabase.GetPipeDatabase().Count(); i++)
				{
					foreach (CadObject cad in resultsDatabase.GetPipeDatabase()[i])
					{
						if (cad is PipeObject)
						{
							PipeObject pipe = (PipeObject)cad;
							p = new Point(pipe.StartPosition.X + pipe.StartPosition.Z, -pipe.StartPosition.Y - pipe.StartPosition.Z);
							GetMargins(p.X, ref left, ref right);
							GetMargins(p.Y, ref up, ref down);
							p = new Point(pipe.EndPosition.X + pipe.EndPosition.Z, -pipe.EndPosition.Y - pipe.EndPosition.Z);
							GetMargins(p.X, ref left, ref right);
							GetMargins(p.Y, ref up, ref down);
						}
					}
				}

				foreach (List<CadObject> holeDatabase in resultsDatabase.GetHoleDatabase())
				{
					foreach (CadObject cad in holeDatabase)
					{
						if (cad is TpieceObject)
						{
							TpieceObject tpiece = (TpieceObject)cad;
							GetMargins(tpiece.PipeDatabase1, tpiece.HoleDatabase1, ref left, ref right, ref up, ref down);
							GetMargins(tpiece.PipeDatabase2, tpiece.HoleDatabase2, ref left, ref right, ref up, ref down);
						}
					}
				}


				foreach (CadObject cad in Pipecad.Singleton.ObjectsDatabase.CadObjectsDatabase)
				{
					if (cad is OutlineObject)
					{
						if (PiperunManager.Singleton.IsDrawableObject(cad, detector.Layer))
						{
							OutlineObject line = (OutlineObject)cad;
							p = new Point(line.StartPosition.X + line.StartPosition.Z, -line.StartPosition.Y - line.StartPosition.Z);
							GetMargins(p.X, ref left, ref right);
							GetMargins(p.Y, ref up, ref down);
							p = new Point(line.EndPosition.X + line.EndPosition.Z, -line.EndPosition.Y - line.EndPosition.Z);
							GetMargins(p.X, ref left, ref right);
							GetMargins(p.Y, ref up, ref down);
							
						}
					}
				}

				// The far edges are padded by 6 granularity units before the scale is computed,
				// and the near edges by 3 after. Example with granularity 10 and extents x 0–540,
				// y 0–240: right becomes 600 and down 300, so scale = min(1200/600, 1200/300) = 2.
				// Then left and up become -30.
				down += 6 * Zoomer.Singleton.Granularity;
				right += 6 * Zoomer.Singleton.Granularity;

				double scale = Math.Min(1200 / (right - left), 1200 / (down - up));

				left -= 3 * Zoomer.Singleton.Granularity;
				up -= 3 * Zoomer.Singleton.Granularity;

				gridLayout.Width = 1200;
				// Height keeps the padded aspect ratio. In the example above it is 1200 × 330/630
				// ≈ 628.6.
				gridLayout.Height = 1200 * ((down - up) / (right - left));

				// Only when granularity is below 1 and the fit scale is under 20 is the scale
				// doubled and the canvas made half as tall as it is wide.
				if ((scale < 20)
					&& (Zoomer.Singleton.Granularity < 1))
				{
					scale = scale * 2;
					gridLayout.Height = gridLayout.Width * 0.5;
				}
				// Caps scale so one granularity unit is at most 10 px. In the example, granularity
				// 10 caps scale at 1, replacing the fitted 2, so the drawing uses only part of the
				// canvas.
				scale = Math.Min(scale, 10 / Zoomer.Singleton.Granularity);


				// Detector square spans 1 to 3 granularity units from its projected start, centred
				// on the 2-unit offset where pipe lines begin.
				Polygon tri = new Polygon();
				p = new Point(detector.StartPosition.X + detector.StartPosition.Z, -detector.StartPosition.Y - detector.StartPosition.Z);
				tri.Points.Add(new Point((p.X - left + 1 * Zoomer.Singleton.Granularity) * scale, (p.Y - up + 1 * Zoomer.Singleton.Granularity) * scale));
				tri.Points.Add(new Point((p.X - left + 1 * Zoomer.Singleton.Granularity) * scale, (p.Y - up + 3 * Zoomer.Singleton.Granularity) * scale));
				tri.Points.Add(new Point((p.X - left + 3 * Zoomer.Singleton.Granularity) * scale, (p.Y - up + 3 * Zoomer.Singleton.Granularity) * scale));
				tri.Points.Add(new Point((p.X - left + 3 * Zoomer.Singleton.Granularity) * scale, (p.Y - up + 1 * Zoomer.Singleton.Granularity) * scale));
				tri.Points.Add(new Point((p.X - left + 1 * Zoomer.Singleton.Granularity) * scale, (p.Y - up + 1 * Zoomer.Singleton.Granularity) * scale));

				tri.Stroke = ObjectColors.Instance.Detector.DefaultColor;
				System.Windows.Media.SolidColorBrush clr = ObjectColors.Instance.Detector.DefaultBrush.Clone();
				clr.Opacity = 0.4;
				tri.Fill = clr;
				tri.StrokeThickness = 2;
				gridLayout.Children.Add(tri);



				foreach (CadObject cad in Pipecad.Singleton.ObjectsDatabase.CadObjectsDatabase)
				{
					if (cad is OutlineObject)
					{
						if (PiperunManager.Singleton.IsDrawableObject(cad, detector.Layer))
						{
							OutlineObject line = (OutlineObject)cad;
							Line dline = new Line();

							Point s = new Point(line.StartPosition.X + line.StartPosition.Z, -line.StartPosition.Y - line.StartPosition.Z);
							Point e = new Point(line.EndPosition.X + line.EndPosition.Z, -line.EndPosition.Y - line.EndPosition.Z);
							dline.X1 = (s.X - left + 2 * Zoomer.Singleton.Granularity) * scale;
							dline.X2 = (e.X - left + 2 * Zoomer.Singleton.Granularity) * scale;
							dline.Y1 = (s.Y - up + 2 * Zoomer.Singleton.Granularity) * scale;
							dline.Y2 = (e.Y - up + 2 * Zoomer.Singleton.Granularity) * scale;
							dline.Stroke = ObjectColors.Instance.Outline.DefaultColor;
							dline.StrokeThickness = 2;
							gridLayout.Children.Add(dline);
							
						}
					}
				}

				for (int i = 0; i < resultsDatabase.GetPipeDatabase().Count(); i++)
				{
					foreach (CadObject cad in resultsDatabase.GetPipeDatabase()[i])
					{
						if (cad is PipeObject)
						{
							PipeObject pipe = (PipeObject)cad;
							Line dline = new Line();

							Point s = new Point(pipe.StartPosition.X + pipe.StartPosition.Z, -pipe.StartPosition.Y - pipe.StartPosition.Z);
							Point e = new Point(pipe.EndPosition.X + pipe.EndPosition.Z, -pipe.EndPosition.Y - pipe.EndPosition.Z);
							dline.X1 = (s.X - left + 2 * Zoomer.Singleton.Granularity) * scale;
							dline.X2 = (e.X - left + 2 * Zoomer.Singleton.Granularity) * scale;
							dline.Y1 = (s.Y - up + 2 * Zoomer.Singleton.Granularity) * scale;
							dline.Y2 = (e.Y - up + 2 * Zoomer.Singleton.Granularity) * scale;
							dline.Stroke = ObjectColors.Instance.Pipe.DefaultColor;
							dline.StrokeThickness = 2;
							gridLayout.Children.Add(dline);

							TextBlock tb = new TextBlock();
							tb.Text = "P : " + pipe.Section.ToString();
							tb.Margin = new Thickness((dline.X2 - dline.X1) / 2 + dline.X1 + 5, (dline.Y2 - dline.Y1) / 2 + dline.Y1 + 5, 0, 0);
							tb.HorizontalAlignment = HorizontalAlignment.Left;
							tb.VerticalAlignment = VerticalAlignment.Top;
							tb.FontSize = 10;
							tb.Foreground = ObjectColors.Instance.Pipe.DefaultColor;
							gridLayout.Children.Add(tb);
						}
					}
				}


				foreach (List<CadObject> holeDatabase in resultsDatabase.GetHoleDatabase())
				{
					foreach (CadObject cad in holeDatabase)
					{
						if (cad is HoleObject)
						{
							AddHoleToGrid((HoleObject)cad, scale, left, up, gridLayout);
						}
						else if (cad is TpieceObject)
						{
							TpieceObject tpiece = (TpieceObject)cad;
							DrawPipes(tpiece.PipeDatabase1, tpiece.HoleDatabase1,scale, left, up, gridLayout);
							DrawPipes(tpiece.PipeDatabase2, tpiece.HoleDatabase2, scale, left, up, gridLayout);
						}
					}
				}

				// Ancillaries are read from the database's _ancillaryDatabase array of lists, and
				// every entry is cast to AncillaryObject.
				List<CadObject>[] ancillaryDatabase = resultsDatabase._ancillaryDatabase;
				foreach (List<CadObject> ancillaryList in ancillaryDatabase)
				{
					foreach (CadObject cad in ancillaryList)
					{
						AddAncillaryToGrid((AncillaryObject)cad, scale, left, up, gridLayout);
					}
				}

			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}		

        /// <summary>
        /// Public entry point. It derives the image base name, opens the writer (overwriting any
        /// existing file), writes the full report and closes it. It returns false if any step
        /// throws, closing the writer when it was opened. On such a failure the file may contain a
        /// partial report.
        /// </summary>
        public bool Generate(string htmlFile)
        {
            try
            {
				_imgfilename = System.IO.Path.GetDirectoryName(htmlFile) + "\\" + System.IO.Path.GetFileNameWithoutExtension(htmlFile);
                _sw = new StreamWriter(htmlFile);

                GenerateHTMLHeader();

                _sw.Close();

                return true;
			}
			catch (Exception)
			{
                if (_sw != null)
                {
                    _sw.Close();
                }
                return false;
			}
        }

		/// <summary>
		/// Fills the BOM table body. It collects components from every results database into one
		/// list, and adds one of each PSU, battery set, display and closed endcap found among all
		/// CAD objects. Only the first results database is used to call AddProductToBOM, so with no
		/// results databases the method returns without writing rows. The pipe-stock row comes
		/// first, then one row per collected product.
		/// </summary>
		private void CalculateBOM()
		{
			List<BomProduct> bom = new List<BomProduct>();
			double pipelength = 0;

			List<ResultsObjectDatabase> resDb = Pipecad.Singleton.ResultsDatabaseList;

			if (resDb == null || resDb.Count == 0)
			{
				return;
			}
            for (int p = 0; p < resDb.Count; p++)
			{
				resDb[p].GetAllComponents(bom);
				pipelength += resDb[p].GetTotalPipeLength(false);
			}
            foreach (CadObject cad in Pipecad.Singleton.ObjectsDatabase.CadObjectsDatabase)
			{
                if (cad is PSUObject)
				{
                    resDb[0].AddProductToBOM(bom, XmlReader.Singleton.GetIdFromNode(XmlReader.Node.PSU), cad.PartNumber, 1);
				}
                else if (cad is BatteriesObject)
				{
                    resDb[0].AddProductToBOM(bom, XmlReader.Singleton.GetIdFromNode(XmlReader.Node.BATTERIES), cad.PartNumber, 1);
				}
                else if (cad is DisplayObject)
				{
                    resDb[0].AddProductToBOM(bom, XmlReader.Singleton.GetIdFromNode(XmlReader.Node.MODULASER_DISPLAY), cad.PartNumber, 1);
				}
                else if (cad is EndcapObject)
				{
                    // Endcaps with a hole size of zero are added here; endcaps with a drilled hole
                    // are left out of this loop.
                    if (((EndcapObject)cad).HoleSize == 0)
                    {
                        resDb[0].AddProductToBOM(bom, XmlReader.Singleton.GetIdFromNode(XmlReader.Node.ENDCAP), cad.PartNumber, 1);
                    }
				}
			}

			double pipeLen = PipeTypeManager.pipeTypeManager.Length;
			// Pipe stock count rounds up. For example 23.5 m of pipe with 3 m lengths gives 7.83,
			// which becomes 8 pipes.
			int numberOfPipes = (int)Math.Ceiling(pipelength / pipeLen);
			ShowPipeDescription(numberOfPipes);

			foreach (BomProduct product in bom)
			{
				if(_oddRow)
				{
					_sw.WriteLine("<tr>");
				}
				else
				{
					_sw.WriteLine("<tr class='blueRow'>");
				}

				_oddRow = !_oddRow;

				_sw.WriteLine("<td>" + product.xmlProduct.Description + "</td>");
				_sw.WriteLine("<td class='alignRight'>" + product.xmlProduct.PartNumber + "</td>");
				_sw.WriteLine("<td class='alignRight'>" + product.count + "</td>");

				_sw.WriteLine("</tr>");
			}
		}


		/// <summary>
		/// Writes the pipe-stock row of the BOM when quantity is positive. The description is the
		/// pipe type name, its material in brackets, and the stock length in metres. Material codes
		/// 0 to 3 map to ABS, CPVC, stainless steel and copper; any other code leaves the material
		/// blank. Exceptions are ignored, and the return value is always 0.
		/// </summary>
		private double ShowPipeDescription(int quantity)
		{
			try
			{
				if (quantity > 0)
				{
					string material = "";

					switch (PipeTypeManager.pipeTypeManager.Material)
					{
						case 0:
							material = " (" + Translator.GetString("PIPETYPE_ABS", "ABS") + ") ";
							break;
						case 1:
							material = " (" + Translator.GetString("PIPETYPE_CPVC", "CPVC") + ") ";
							break;
						case 2:
							material = " (" + Translator.GetString("PIPETYPE_STAINLESS", "Stainless steel") + ") ";
							break;
						case 3:
							material = " (" + Translator.GetString("PIPETYPE_COPPER", "Copper") + ") ";
							break;
					}

					string description = PipeTypeManager.pipeTypeManager.Name + material + PipeTypeManager.pipeTypeManager.Length + " " + Translator.GetString("COMMON_METRES", "m");

					if (_oddRow)
					{
						_sw.WriteLine("<tr>");
					}
					else
					{
						_sw.WriteLine("<tr class='blueRow'>");
					}

					_oddRow = !_oddRow;

					_sw.WriteLine("<td>" + description + "</td>");
					_sw.WriteLine("<td class='alignRight'>" + PipeTypeManager.pipeTypeManager.PartNumber + "</td>");
					_sw.WriteLine("<td class='alignRight'>" + quantity + "</td>");

					_sw.WriteLine("</tr>");
				}

			}
			catch 
			{
			}
			return 0;
		}


		/// <summary>
		/// Writes nothing and returns 0 for any part and quantity.
		/// </summary>
		private double ShowBOMPart(XmlReader.Node part, int quantity)
		{			
			return 0;
		}


        /// <summary>
        /// Writes the detector summary block: ambient pressure and temperature, detector type,
        /// sensitivity (with alarm factor when that is active), pipe balance when there is more
        /// than one pipe, total flow, total pipe length and, for some languages, the class string
        /// from CalculateEN5420. The unit suffix of the temperature line is chosen by IsUSLanguage.
        /// </summary>
        private void AddDetectorInformation(DetectorObject detector, ResultsObjectDatabase resultsDatabase)
        {
            _sw.WriteLine("<div class='detectorText'>");

            _sw.WriteLine(Translator.GetString("CALCOPTIONS_PRESSURE", "Ambient pressure") + " " + detector.Pressure.ToString("0.0") + " " + Translator.GetString("COMMON_PASCALS", "hPa") + "<br/>");
                 
			if(Translator.Singleton.IsUSLanguage)
			{
				_sw.WriteLine(Translator.GetString("CALCOPTIONS_TEMPERATURE","Ambient temperature") + " "
						+ Translator.Singleton.Convert2Fahrenheit(detector.Temperature, 1).ToString("0.0") + " &#176;F<br/>");
			}
			else
			{
				_sw.WriteLine(Translator.GetString("CALCOPTIONS_TEMPERATURE","Ambient temperature") + " "
						+ Translator.Singleton.Convert2Fahrenheit(detector.Temperature, 1).ToString("0.0") + " &#176;C<br/>");
			}
                     
			_sw.WriteLine(Translator.GetString("EDIT_DETECTOR_TYPE", "Detector type") + ": <b>" + detector.GetTypeName() + "</b> <br/>");

            if (detector.AlarmFactorActivated)
            {
				_sw.WriteLine(Translator.GetString("RESULTS_DETECTORSENSITIVITY","Detector sensitivity") + " "
							+ detector.Sensitivity.ToString("0.000") + Translator.GetString("COMMON_OBS", "%obs/m") + " "
							+ Translator.GetString("RESULTS_DETECTORALARMFACTOR", "with the alarm factor set to") + " "
							+ detector.AlarmFactor + "<br/><br/>");
            }
            else
            {
                _sw.WriteLine(Translator.GetString("RESULTS_DETECTORSENSITIVITY","Detector sensitivity") + " "
                            + detector.Sensitivity.ToString("0.000") + Translator.GetString("COMMON_OBS", "%obs/m") + "<br/><br/>");
            }

            // Pipe balance is only meaningful with several pipes. The deviation shown is its
            // complement, so a balance of 92.5% prints a deviation of 7.5%.
            if (detector.GetNumberOfPipes() > 1)
            {
				_sw.WriteLine(resultsDatabase.GetPipeFlowBalance().ToString("0.0") + "% "
						+ Translator.GetString("RESULTS_BALANCEPIPES","balance between sampling pipes") );

                _sw.WriteLine(" (" + (100 - resultsDatabase.GetPipeFlowBalance()).ToString("0.0") + "% " + Translator.GetString("RESULTS_MEANPIPEDEVIATION", "mean pipe flow rate deviation") + ")<br/>");
            }

			
			string flow = Translator.Singleton.Convert2CubicFoot(resultsDatabase.GetDetectorFlowRate())
				+ " " + Translator.GetString("COMMON_FLOW", "l/min")
				+ " " + Translator.GetString("RESULTS_TOTALFLOW","total flow rate");
                     
            // The fan speed clause is added only when the detector supports more than one
            // aspirator speed.
            if (detector.GetAspiratorSpeeds() > 1)
            {
				flow += " " + Translator.GetString("RESULTS_ASPIRATORSPEED","with the fan speed set to")
						+ " " + detector.AspiratorSpeed;
            }
            flow += "<br/>";
            _sw.WriteLine(flow);

			_sw.WriteLine(Translator.GetString("PIPESCHEDULE_TOTALPIPE","The total pipe length is" )
						+ " "  + resultsDatabase.GetTotalPipeLength(true) + " "
						+ Translator.GetString("COMMON_METRES", "m") + "<br/>");

			if(Translator.Singleton.IsEN54Language)
			{
				_sw.WriteLine("<br/>");
				string gradeString = CalculateEN5420(resultsDatabase, detector, resultsDatabase.GetTotalPipeLength(true));
                _sw.WriteLine(gradeString + "</br>");
			}

            _sw.WriteLine("</div>");
        }

		/// <summary>
		/// Recursive helper for T-piece branches. It raises the worst sensitivity and worst transit
		/// time to the largest values found and counts holes with a non-zero size. It descends into
		/// nested T-pieces, sharing the same ref accumulators with the caller.
		/// </summary>
		private void CalculateEN5420(List<CadObject> holeDatabase, ref double worstCaseSensitivity, ref double worstTransitTime, ref int numOfHoles)
		{
			foreach (CadObject cad in holeDatabase)
			{
				if(cad is HoleObject)
				{
					HoleObject hole = (HoleObject)cad;

					double sensitivity = hole.HoleSensitivity;
					double transitTime = hole.HoleTransitTime;

					if (sensitivity > worstCaseSensitivity)
					{
						worstCaseSensitivity = sensitivity;
					}
					if (transitTime > worstTransitTime)
					{
						worstTransitTime = transitTime;
					}

					if (hole.HoleSize != 0)
					{
						numOfHoles++;
					}
				}
				else if(cad is TpieceObject)
				{
					TpieceObject tpiece = (TpieceObject)cad;
					CalculateEN5420(tpiece.HoleDatabase1, ref worstCaseSensitivity, ref worstTransitTime, ref numOfHoles);
					CalculateEN5420(tpiece.HoleDatabase2, ref worstCaseSensitivity, ref worstTransitTime, ref numOfHoles);
				}
			}
		}

        /// <summary>
        /// Finds the worst hole sensitivity and worst transit time over the occupied pipes, and
        /// counts holes with a non-zero size. Endcaps with size 0 are not counted. It then tries
        /// classes A, B and C in turn; the first class whose sensitivity, transit, total length and
        /// hole-count limits all hold is chosen. Only MULTISENSE detectors get a class string; for
        /// other types the result is empty.
        /// </summary>
        private string CalculateEN5420(ResultsObjectDatabase resultsDatabase, DetectorObject detector, double pipeLength)
        {
            double worstCaseSensitivity = 0;
            double worstTransitTime = 0;			
            int numOfHoles = 0;
            int numOfPipes = detector.GetNumberOfPipes();
			int pipesOccupied = Pipecad.Singleton.ObjectsDatabase.GetOccupiedPipes(detector);

            // pipesOccupied is a bitmask over at most four pipes. For example 0b0101 selects pipes
            // 0 and 2, and the other hole lists are skipped.
            for (int i = 0; i < 4; i++)
            {
                if ((pipesOccupied & (1 << i)) == (1 << i))
                {
                    List<CadObject> holeDatabase = resultsDatabase.GetHoleDatabase(i);
                    foreach (CadObject cad in holeDatabase)
                    {
                        if (cad is HoleObject)
                        {
							HoleObject hole = (HoleObject)cad;				

                            double sensitivity = hole.HoleSensitivity;
                            double transitTime = hole.HoleTransitTime;

                            if (sensitivity > worstCaseSensitivity)
                            {
                                worstCaseSensitivity = sensitivity;
                            }
                            if (transitTime > worstTransitTime)
                            {
                                worstTransitTime = transitTime;
                            }

                            if (hole.HoleSize != 0)
                            {
                                numOfHoles++;
                            }
                        }
                        else if (cad is TpieceObject)
                        {
							TpieceObject tpiece = (TpieceObject)cad;
							CalculateEN5420(tpiece.HoleDatabase1, ref worstCaseSensitivity, ref worstTransitTime, ref numOfHoles);
							CalculateEN5420(tpiece.HoleDatabase2, ref worstCaseSensitivity, ref worstTransitTime, ref numOfHoles);
                        }
                    }
                }
            }
			
			string grade = string.Empty;
            DetectorObject.detectorType type = detector.GetDetectorType();
            if ((worstCaseSensitivity <= DetectorObject.ClassASensitivity[(int)type]) 
										&& (worstTransitTime <= DetectorObject.ClassATransport[(int)type])
                                        && (pipeLength <= detector.GetMaxTotalPipeLength())
                                        && (numOfHoles <=DetectorObject.ClassAHoles[(int)type]))
            {
                if (type == DetectorObject.detectorType.MULTISENSE)
                {
					grade = Translator.GetString("RESULTS_CLASS", "") + " A";
                }
            }
            else if ((worstCaseSensitivity <= DetectorObject.ClassBSensitivity[(int)type])
										&& (worstTransitTime <= DetectorObject.ClassBTransport[(int)type])
                                        && (pipeLength <= detector.GetMaxTotalPipeLength())
                                        && (numOfHoles <= DetectorObject.ClassBHoles[(int)type]))
            {
                if (type == DetectorObject.detectorType.MULTISENSE)
                {
					grade = Translator.GetString("RESULTS_CLASS", "") + " B";
                }
            }
            else if ((worstCaseSensitivity <= DetectorObject.ClassCSensitivity[(int)type])
										&& (worstTransitTime <= DetectorObject.ClassCTransport[(int)type])
                                        && (pipeLength <= detector.GetMaxTotalPipeLength())
                                        && (numOfHoles <= DetectorObject.ClassCHoles[(int)type]))
            {
                if (type == DetectorObject.detectorType.MULTISENSE)
                {
					grade = Translator.GetString("RESULTS_CLASS", "") + " C";
                }
            }
            else
            {
                if (type == DetectorObject.detectorType.MULTISENSE)
                {
					grade = Translator.GetString("RESULTS_NO_CLASS", "");
                }
            }

            return grade;
        }

        /// <summary>
        /// Writes a pipe run's section/length table, then summary lines for the pipe stock count,
        /// clips, sockets and run length. Each summary line is skipped when its value is zero.
        /// pipeLength is summed by PrintPipeDataTable as it writes rows, so the summary must come
        /// after the table.
        /// </summary>
        private void AddPipeInformation(TreeViewItem layer, ResultsObjectDatabase resultsDatabase)
        {
            _sw.WriteLine("<div class='pipeText'>");

            double pipeLength = 0;
            List<CadObject> cadList = resultsDatabase.GetPipeDatabase(layer);
            List<CadObject> holeList = resultsDatabase.GetHoleDatabase(layer);

			_oddRow = true;

			_sw.WriteLine("<div class='resultsTable'>");			
						
			_sw.WriteLine("<table>");
			
			_sw.WriteLine("<tr>");
			_sw.WriteLine("<th>" + Translator.GetString("PIPESCHEDULE_SECTION","Section") + "</th>");
			_sw.WriteLine("<th>" + Translator.GetString("COMMON_LENGTH","Length") + " (" + Translator.GetString("COMMON_METRES","m") + ")</th>");
			_sw.WriteLine("</tr>");

			PrintPipeDataTable(cadList, holeList, ref pipeLength, layer);
            _sw.WriteLine("</tr>");

			_sw.WriteLine("</table>");

			_sw.WriteLine("</div>");
			
			double pipeLen = PipeTypeManager.pipeTypeManager.Length;
			// Same round-up as the BOM, applied per run. For example 7 m with 3 m stock gives 3
			// lengths.
			int numberOfPipes = (int)Math.Ceiling(pipeLength / pipeLen);
			if (numberOfPipes > 0)
			{				
				_sw.WriteLine(numberOfPipes + " " + Translator.GetString("PIPESCHEDULE_PIPELENGTH","Pipe lengths will be required for this pipe run")
							+ "<br/>");
			}
            if (resultsDatabase.GetClips(layer) > 0)
            {
            _sw.WriteLine(resultsDatabase.GetClips(layer) + " " + Translator.GetString("PIPESCHEDULE_CLIPS","pipe clips will be required to fasten the pipe run using standard pipe clip spacing")
						+ "<br/>");
            }
            if (resultsDatabase.GetSockets(layer) > 0)
            {
				_sw.WriteLine(resultsDatabase.GetSockets(layer) + " "  + Translator.GetString("PIPESCHEDULE_SOCKETS","sockets will be required for this pipe run.")
							+ "<br/>");
            }
			if(pipeLength > 0)
			{
				_sw.WriteLine(Translator.GetString("PIPESCHEDULE_PIPERUNLENGTH","This pipe run length is")
							+ " "  + pipeLength + " " + Translator.GetString("COMMON_METRES","m") + "<br/>");
			}
			
            _sw.WriteLine("</div>");
        }

        /// <summary>
        /// Writes a pipe run's hole table and then hole statistics: counts of plain holes and
        /// capillaries, mean hole flow, hole balance and its complementary deviation, and the run's
        /// flow rate with the fan speed when the detector has several speeds. The hole and
        /// capillary counters are filled by PrintHoleDataTable while it writes rows.
        /// </summary>
        private void AddHolesInformation(TreeViewItem layer, ResultsObjectDatabase resultsDatabase)
        {
            _sw.WriteLine("<div class='pipeText'>");

            _oddRow = true;

            _sw.WriteLine("<div class='resultsTable'>");

            _sw.WriteLine("<table>");

            _sw.WriteLine("<tr>");
            _sw.WriteLine("<th>" + Translator.GetString("DRILLSCHEDULE_HOLENUMBER","Hole number") + "</th>");
            _sw.WriteLine("<th>" + Translator.GetString("EDIT_HOLE_HOLESIZE","Hole size") + " (" + Translator.GetString("COMMON_MM", "mm") + ")</th>");
            _sw.WriteLine("<th>" + Translator.GetString("RESULTS_FLOW","Flow")	+ " (" + Translator.GetString("COMMON_FLOW","l/min") + ")</th>");
			_sw.WriteLine("<th>" + Translator.GetString("RESULTS_FLOWPERCENTAGE","Flow percentage") + "</th>");
            _sw.WriteLine("<th>" + Translator.GetString("RESULTS_FLOWDEVIATION","Flow percentage deviation") + "</th>");
            _sw.WriteLine("<th>" + Translator.GetString("RESULTS_TRANSITTIME","Transit time")+ " (" + Translator.GetString("COMMON_SECONDS","s") + ")</th>");
            _sw.WriteLine("<th>" + Translator.GetString("RESULTS_SENSITIVITY","Hole sensitivity")+" (" + Translator.GetString("COMMON_OBS","%obs/m") + ")</th>");
            _sw.WriteLine("<th>" + Translator.GetString("COMMON_LENGTH","Length")+" (" + Translator.GetString("COMMON_METRES","m") + ")</th>");
            _sw.WriteLine("<th>" + Translator.GetString("DRILLSCHEDULE_CAPILLARYLENGTH", "Capillary length") + "</th>");
            _sw.WriteLine("<th>" + Translator.GetString("DRILLSCHEDULE_TYPE", "Type") + "</th>");
			
            int numberOfHoles = 0;
            int numberOfCapillaries = 0;
            List<CadObject> cadList = resultsDatabase.GetHoleDatabase(layer);
            PrintHoleDataTable(cadList, resultsDatabase ,ref numberOfHoles, ref numberOfCapillaries, layer);

            _sw.WriteLine("</tr>");
            _sw.WriteLine("</table>");

            _sw.WriteLine("</div>");

            if (numberOfHoles > 0)
            {
				_sw.WriteLine(numberOfHoles + " " + Translator.GetString("DRILLSCHEDULE_HOLES","Holes on this pipe run excluding the endcap hole")
							+ "<br/>");
            }

            if (numberOfCapillaries > 0)
            {
                _sw.WriteLine(numberOfCapillaries + " "  + Translator.GetString("DRILLSCHEDULE_CAPILLARIES","Capillaries on this pipe run") + "<br/>");
            }

            DetectorObject detector = resultsDatabase.GetDetector();


            _sw.WriteLine(Translator.Singleton.Convert2CubicFoot(resultsDatabase.GetMeanHoleFlow(layer)) + " " 
				+ Translator.GetString("COMMON_FLOW","l/min") + " " + Translator.GetString("RESULTS_MEANHOLEFLOW","mean flow per hole") + "<br/>");

            _sw.WriteLine(resultsDatabase.GetTotalHoleFlowBalance().ToString("0.0") + "% " 
				+ Translator.GetString("RESULTS_BALANCEHOLES", "balance between sampling holes"));
            _sw.WriteLine(" (" + (100 - resultsDatabase.GetTotalHoleFlowBalance()).ToString("0.0") 
				+ "% " + Translator.GetString("RESULTS_MEANHOLEDEVIATION","mean hole flow rate deviation") + ")<br/>");

            string flow = Translator.Singleton.Convert2CubicFoot(resultsDatabase.GetPipeFlowRate(layer)) + " " 
				+ Translator.GetString("COMMON_FLOW", "l/min") + " "
				+ Translator.GetString("RESULTS_FLOWRATE","flow rate for this pipe");

            if (detector.GetAspiratorSpeeds() > 1)
            {
                flow += " " + Translator.GetString("RESULTS_ASPIRATORSPEED","with the fan speed set to") + " "
							+ detector.AspiratorSpeed;
            }
            flow += "<br/>";
            _sw.WriteLine(flow);

            _sw.WriteLine("</div>");
        }

		/// <summary>
		/// Writes one row per pipe belonging to the run (the layer itself or one of its child
		/// items) and adds each length to the caller's total. It then recurses into every T-piece
		/// on the hole list, so branch pipes follow the main-line rows in the same table.
		/// </summary>
		private void PrintPipeDataTable(List<CadObject> cadList, List<CadObject> holeList, ref double pipeLength, TreeViewItem layer)
		{
			foreach (CadObject cad in cadList.Where(s => s is PipeObject))
			{
				PipeObject pipe = (PipeObject)cad;
				if ((pipe.Layer == layer) || (layer.Items.Contains(pipe.Layer)))
				{
					pipeLength += pipe.Length;

					if(_oddRow)
					{
						_sw.WriteLine("<tr>");
					}
					else
					{
						_sw.WriteLine("<tr class='blueRow'>");
					}

					_oddRow = !_oddRow;
                    
					_sw.WriteLine("<td class='alignCenter'>" + pipe.Section + "</td>");
					_sw.WriteLine("<td class='alignCenter'>" + pipe.Length + "</td>");
					_sw.WriteLine("</tr>");
				}
			}

			foreach (TpieceObject tpiece in holeList.Where(s => s is TpieceObject))
			{
				PrintPipeDataTable(tpiece.PipeDatabase1, tpiece.HoleDatabase1, ref pipeLength, layer);
				PrintPipeDataTable(tpiece.PipeDatabase2, tpiece.HoleDatabase2, ref pipeLength, layer);
			}
		}

        /// <summary>
        /// Writes one row per hole, capillary or drilled endcap on the run, recursing into T-piece
        /// branches. Endcaps with HoleSize 0 produce no row. Capillaries increase the capillary
        /// count and plain holes the hole count, while endcaps increase neither, matching the
        /// "excluding the endcap hole" text in the summary.
        /// </summary>
        private void PrintHoleDataTable(List<CadObject> cadList, ResultsObjectDatabase cadDatabase,
                                        ref int holes, ref int capillaries, TreeViewItem layer)
        {
            foreach (CadObject cad in cadList)
            {
                if ((cad.Layer == layer) || (layer.Items.Contains(cad.Layer)))
                {
                    if (cad is HoleObject)
                    {
                        HoleObject hole = (HoleObject)cad;
                        if (!(cad is EndcapObject) || (hole.HoleSize != 0))
                        {
							if(_oddRow)
							{
								_sw.WriteLine("<tr>");
							}
							else
							{
								_sw.WriteLine("<tr class='blueRow'>");
							}
							_oddRow = !_oddRow;

                            // Share of the detector's total flow taken by this hole. For example
                            // 2.5 l/min out of 25 prints 10.0 %.
                            double holePC = 100 * hole.FlowRate / cadDatabase.GetDetectorFlowRate();

							double meanPC = cadDatabase.GetTotalMeanHoleFlow();
							// Deviation from the mean hole flow. Negative results are shown in
							// brackets without the sign, so a flow of 2.0 against a mean of 2.5
							// gives -20 and prints (20.0)%.
							double holeDeviation = 100 * (hole.FlowRate - meanPC) / meanPC;

                            string deviation;
							if (holeDeviation >= 0)
                            {
								deviation = holeDeviation.ToString("0.0") + "%";
                            }
                            else
                            {
                                deviation = "(" + Math.Abs(holeDeviation).ToString("0.0") + ")%";
                            }

                            string txtHoleSize = hole.HoleSize.ToString();
                            if (Translator.Singleton.IsUSLanguage)
                            {
                                // US language shows the hole size as a fraction string instead of
                                // a decimal.
                                txtHoleSize = Translator.Singleton.DoubleToFraction(hole.HoleSize);
                            }

                            _sw.WriteLine("<td>" + hole.Index + "</td>");
                            _sw.WriteLine("<td class='alignCenter'>" + txtHoleSize + "</td>");
                            _sw.WriteLine("<td class='alignCenter'>" + Translator.Singleton.Convert2CubicFoot(hole.FlowRate) + "</td>");
                            _sw.WriteLine("<td class='alignCenter'>" + holePC.ToString("0.0") + " %</td>");
                            _sw.WriteLine("<td class='alignCenter'>" + deviation + "</td>");
                            // Transit time is rounded up to whole seconds, so 12.1 s prints as 13.
                            _sw.WriteLine("<td class='alignCenter'>" + Math.Ceiling(hole.HoleTransitTime).ToString() + "</td>");
                            _sw.WriteLine("<td class='alignCenter'>" + hole.HoleSensitivity.ToString("0.00") + "</td>");
                            _sw.WriteLine("<td class='alignCenter'>" + CalculateHolePlace(hole) + "</td>");

                            if (cad is CapillaryObject)
                            {
                                _sw.WriteLine("<td class='alignCenter'>" + ((CapillaryObject)cad).Length + "</td>");
                                _sw.WriteLine("<td class='alignCenter'>" + Translator.GetString("MENUITEM_CAPILLARY", "Capillary") + "</td>");
                                capillaries++;
                            }
                            else if (cad is EndcapObject)
                            {
                                _sw.WriteLine("<td class='alignCenter'>---</td>");
                                _sw.WriteLine("<td class='alignCenter'>" + Translator.GetString("MENUITEM_ENDCAP", "Endcap") + "</td>");
                            }
							else if (cad != null)
                            {
                                _sw.WriteLine("<td class='alignCenter'>---</td>");
                                _sw.WriteLine("<td class='alignCenter'>" + Translator.GetString("MENUITEM_HOLE", "Hole") + "</td>");
                                holes++;
                            }

                            _sw.WriteLine("</tr>");
                        }
                    }
                    else if (cad is TpieceObject)
                    {
						TpieceObject tpiece = (TpieceObject)cad;
						PrintHoleDataTable(tpiece.HoleDatabase1, cadDatabase, ref holes, ref capillaries, layer);
                        PrintHoleDataTable(tpiece.HoleDatabase2, cadDatabase, ref holes, ref capillaries, layer);
                    }
                }
            }
        }

        /// <summary>
        /// Distance along the pipe from the detector side to a hole. It adds the lengths of the
        /// pipes on the hole's layer that have a lower section number and lie on the chain back
        /// from the hole's parent pipe, plus the distance from the parent pipe's start to the hole
        /// divided by 10000. The result is rounded to 2 decimals. Example: path pipes of 3.0 and
        /// 2.5 plus a start distance of 12000 give 6.7.
        /// </summary>
        private double CalculateHolePlace(HoleObject hole)
        {
            PipeObject pipe = hole.ParentPipe;
            int section = pipe.Section;
            double length = 0;
			foreach (PipeObject temp in Pipecad.Singleton.ObjectsDatabase.CadObjectsDatabase.Where(s => s is PipeObject))
            {
                if ((temp.Layer == (TreeViewItem)hole.Layer) && (temp.Section < section))
                {
					if(IsPipeOnHolePath(hole, temp))
					{
						length += temp.Length;
					}
                }
            }
            length += pipe.StartPosition.GetDistance(hole.StartPosition) / 10000;
            return Math.Round(length, 2);
        }

		/// <summary>
		/// Walks backwards from the hole's parent pipe, each step fetching the pipe that ends at
		/// the current pipe's start on the same layer. It returns true on reaching the given pipe.
		/// The walk stops with false when no pipe is found, or when the lookup returns the current
		/// pipe itself.
		/// </summary>
		private bool IsPipeOnHolePath(HoleObject hole, PipeObject pipe)
		{
			PipecadObjectDatabase objDb = Pipecad.Singleton.ObjectsDatabase;
			
			PipeObject newPipe = hole.ParentPipe;
			while(newPipe != null)
			{
				if (newPipe == pipe)
				{
					return true;
				}
				PipeObject prevPipe = objDb.GetPipeOnEndingPoint(newPipe.StartPosition, newPipe.Layer);
				if(newPipe == prevPipe)
				{
					newPipe = null;
				}
				else
				{
					newPipe = prevPipe;
				}				
			}						
			return false;
		}
        
    }
}
