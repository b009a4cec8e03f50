/*
 * Builds a bill of materials window: it shows project properties, copies the visible main-window
 * tree under a "Layout" root, and rebuilds a three-column table (description, part number,
 * quantity) for the selected tree item. Selecting the root gathers parts from every results
 * database, plus power supply, battery, display and zero-hole endcap objects. Selecting a layer
 * entry, or an entry under it, limits this to the results database whose detector matches that
 * layer, and to objects drawable on that layer. Pipe is listed as one row of whole stock lengths.
 * The grid, printing and CSV export all read the current table, and the label texts follow
 * translator changes until the window closes and unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using PipeCAD.CadObjects;
using PipeCAD.Core;
using PipeCAD.Drawings;
using PipeCAD.Languages;
using PipeCAD.Misc;

namespace PipeCAD.ControlForms
{
    /// <summary>
    /// Interaction logic for BOMWindow.xaml
    /// </summary>
    public partial class BOMWindow
    {
        /// <summary>
        /// Table of BOM rows last bound to the grid; each recalculation replaces it, and printing
        /// and CSV export read from it.
        /// </summary>
        private DataTable _dataTable;
        /// <summary>
        /// Results databases taken from the application singleton at construction; the tree-item
        /// lookup in CalculateBOM walks this list to find the index of the matching detector.
        /// </summary>
        private List<ResultsObjectDatabase> _resultsDatabase;
        /// <summary>
        /// Column count produced by AddDataTableHeader; the alignment handler styles columns only
        /// when the grid has exactly this many.
        /// </summary>
        private const int NUM_COLUMNS = 3;

        /// <summary>
        /// InitializeComponent must run first so the named labels, tree and grid exist before
        /// translation and the first refresh fill them.
        /// </summary>
        public BOMWindow()
        {
            InitializeComponent();

            try
            {
                _resultsDatabase = Pipecad.Singleton.ResultsDatabaseList;
                // An empty results list means there is nothing to list, so the window is closed.
                if (_resultsDatabase.Count == 0)
                {
                    Close();
                }

                TranslateLabels();
                RefreshDatagrid();
                // Window_Closed removes this handler, so the translator singleton stops calling
                // into a closed window.
                Translator.Singleton.PropertyChanged += Translator_PropertyChanged;
            }
            catch
            {
                // Ignore
            }
        }

        /// <summary>
        /// Any property change on the translator triggers a full relabel; the property name is not
        /// checked.
        /// </summary>
        private void Translator_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            TranslateLabels();
        }

        /// <summary>
        /// Sets the title, the caption labels and the export header from translation keys. Captions
        /// get a trailing colon, which also appears in printed and CSV output because both read
        /// these label contents back.
        /// </summary>
        private void TranslateLabels()
        {
            Title = Translator.GetString("MENUITEM_BILLOFMATERIALS", "Bill of Materials");

            lbl_company.Content = Translator.GetString("PROJ_PROPS_COMPANYNAME", "Company name") + ":";
            lbl_address.Content = Translator.GetString("PROJ_PROPS_ADDRESS", "Address") + ":";
            lbl_phone.Content = Translator.GetString("PROJ_PROPS_PHONE", "Phone") + ":";
            lbl_contactName.Content = Translator.GetString("PROJ_PROPS_CONTACTNAME", "Contact name") + ":";
            lbl_contactTitle.Content = Translator.GetString("PROJ_PROPS_CONTACTTITLE", "Contact title") + ":";
            lbl_project.Content = Translator.GetString("PROJ_PROPS_NAME", "Project name") + ":";
            lbl_number.Content = Translator.GetString("PROJ_PROPS_NUMBER", "Project number") + ":";
            lbl_account.Content = Translator.GetString("PROJ_PROPS_ACCOUNT", "Project account") + ":";
            lbl_description.Content = Translator.GetString("PROJ_PROPS_DESCRIPTION", "Description") + ":";
            lbl_location.Content = Translator.GetString("PROJ_PROPS_LOCATION", "Location") + ":";
            lbl_designer.Content = Translator.GetString("PROJ_PROPS_DESIGNER", "Designer") + ":";
            lbl_installer.Content = Translator.GetString("PROJ_PROPS_INSTALLER", "Installer") + ":";

            lblExport.Header = Translator.GetString("BOM_EXPORT", "Export to CSV");
        }

        /// <summary>
        /// Copies project properties into the value labels. GenerateBOMDatatableForPrinting and
        /// SaveCSVFile read these labels back, so they must be filled before printing or export.
        /// The address is spread over four labels.
        /// </summary>
        private void FillProjectInformation()
        {
            // Customer and contact information
            lbl_companyText.Content = ProjProperties.Singleton.CompanyName;
            lbl_addressText1.Content = ProjProperties.Singleton.Address1;
            lbl_addressText2.Content = ProjProperties.Singleton.Address2;
            lbl_addressText3.Content = ProjProperties.Singleton.Address3;
            lbl_addressText4.Content = ProjProperties.Singleton.Address4;
            lbl_phoneText.Content = ProjProperties.Singleton.PhoneNumber;
            lbl_contactNameText.Content = ProjProperties.Singleton.ContactName;
            lbl_contactTitleText.Content = ProjProperties.Singleton.ContactTitle;

            // Job information
            lbl_projectText.Content = ProjProperties.Singleton.ProjectName;
            lbl_numberText.Content = ProjProperties.Singleton.ProjectNumber;
            lbl_accountText.Content = ProjProperties.Singleton.ProjectAccount;
            lbl_descriptionText.Content = ProjProperties.Singleton.Description;
            lbl_locationText.Content = ProjProperties.Singleton.Location;
            lbl_designerText.Content = ProjProperties.Singleton.Designer;
            lbl_installerText.Content = ProjProperties.Singleton.Installer;
        }

        /// <summary>
        /// SaveCSVFile writes its own header from the same three translation keys rather than
        /// reading these columns.
        /// </summary>
        private void AddDataTableHeader(DataTable dataTable)
        {
            dataTable.Columns.Add(Translator.GetString("PROJ_PROPS_DESCRIPTION", "Description"));
            dataTable.Columns.Add(Translator.GetString("BOM_PARTNUMBER", "Part number"));
            dataTable.Columns.Add(Translator.GetString("BOM_QUANTITY", "Quantity"));
        }

        /// <summary>
        /// Fills the given table in this order: the header columns, one pipe row if any pipe length
        /// was found, then one row per collected BomProduct. The selected tree item sets the scope.
        /// Tag -1, which FillTreeView gives the root, covers every results database; any other tag
        /// is matched against each detector's layer tag. An exception is shown in a message box and
        /// leaves the table partly filled.
        /// </summary>
        private void CalculateBOM(DataTable dataTable)
        {
            // Collected by GetAllComponents and AddProductToBOM; each BomProduct carries its
            // product and a count.
            var partList = new List<BomProduct> { };
            // Total pipe run summed over the chosen results databases, turned into stock lengths
            // after the scope is handled.
            var pipeLength = 0.0;

            try
            {
                // Add table header
                AddDataTableHeader(dataTable);

                // Parts from layout tab
                List<ResultsObjectDatabase> resultsDatabaseList = Pipecad.Singleton.ResultsDatabaseList;
                // Without a results list the window is closed.
                if (resultsDatabaseList == null)
                {
                    Close();
                }

                // Add parts for each tree item
                if ((mainTreeView.SelectedItem != null) && (mainTreeView.SelectedItem is TreeViewItem))
                {
                    TreeViewItem item = (TreeViewItem)mainTreeView.SelectedItem;
                    // The root item sums components and pipe over every results database.
                    if ((int)item.Tag == -1)
                    {
                        // Parts from layout tab
                        for (int i = 0; i < resultsDatabaseList.Count; ++i)
                        {
                            resultsDatabaseList[i].GetAllComponents(partList);
                            pipeLength += resultsDatabaseList[i].GetTotalPipeLength(false);
                        }

                        // Add parts from object database
                        foreach (CadObject cadObject in Pipecad.Singleton.ObjectsDatabase.CadObjectsDatabase)
                        {
                            if (cadObject is PSUObject)
                            {
                                // Each object type maps to its own product node id and adds one
                                // unit under the object's part number. The first results database
                                // is the one whose AddProductToBOM is called for every object.
                                resultsDatabaseList[0].AddProductToBOM(partList, XmlReader.Singleton.GetIdFromNode(XmlReader.Node.PSU), cadObject.PartNumber, 1);
                            }
                            else if (cadObject is BatteriesObject)
                            {
                                resultsDatabaseList[0].AddProductToBOM(partList, XmlReader.Singleton.GetIdFromNode(XmlReader.Node.BATTERIES), cadObject.PartNumber, 1);
                            }
                            else if (cadObject is DisplayObject)
                            {
                                resultsDatabaseList[0].AddProductToBOM(partList, XmlReader.Singleton.GetIdFromNode(XmlReader.Node.MODULASER_DISPLAY), cadObject.PartNumber, 1);
                            }
                            else if ((cadObject is EndcapObject) && (((EndcapObject)cadObject).HoleSize == 0.0))
                            {
                                // Only endcaps whose hole size is exactly zero are counted here.
                                resultsDatabaseList[0].AddProductToBOM(partList, XmlReader.Singleton.GetIdFromNode(XmlReader.Node.ENDCAP), cadObject.PartNumber, 1);
                            }
                        }
                    }
                    else
                    {
                        // Find tab item
                        DetectorObject detector = null;
                        // The index advances in step with the loop, so after the break it points
                        // at the results database whose detector layer tag matches the selected
                        // item or its parent.
                        int resultsObjectIndex = 0;
                        foreach (ResultsObjectDatabase resultsObject in _resultsDatabase)
                        {
                            detector = resultsObject.GetDetector();
                            // Matching the parent's tag as well lets an entry under a layer
                            // resolve to that layer's detector.
                            if (detector.Layer.Tag.Equals(item.Tag) || detector.Layer.Tag.Equals(((TreeViewItem)item.Parent).Tag))
                            {
                                break;
                            }
                            resultsObjectIndex++;
                        }

                        // Parts from layout tab
                        resultsDatabaseList[resultsObjectIndex].GetAllComponents(partList);
                        // Only the matched database contributes components and pipe length in this
                        // branch.
                        pipeLength += resultsDatabaseList[resultsObjectIndex].GetTotalPipeLength(false);

                        // Get floor level
                        PiperunManager.GetFloor(detector.Layer);

                        // Add parts from object database
                        foreach (CadObject cadObject in Pipecad.Singleton.ObjectsDatabase.CadObjectsDatabase)
                        {
                            // Same product mapping as the root branch, but an object is counted
                            // only when IsDrawableObject accepts it for the detector's layer.
                            if (cadObject is PSUObject && PiperunManager.Singleton.IsDrawableObject(cadObject, detector.Layer))
                            {
                                resultsDatabaseList[0].AddProductToBOM(partList, XmlReader.Singleton.GetIdFromNode(XmlReader.Node.PSU), cadObject.PartNumber, 1);
                            }
                            else if (cadObject is BatteriesObject && PiperunManager.Singleton.IsDrawableObject(cadObject, detector.Layer))
                            {
                                resultsDatabaseList[0].AddProductToBOM(partList, XmlReader.Singleton.GetIdFromNode(XmlReader.Node.BATTERIES), cadObject.PartNumber, 1);
                            }
                            else if (cadObject is DisplayObject && PiperunManager.Singleton.IsDrawableObject(cadObject, detector.Layer))
                            {
                                resultsDatabaseList[0].AddProductToBOM(partList, XmlReader.Singleton.GetIdFromNode(XmlReader.Node.MODULASER_DISPLAY), cadObject.PartNumber, 1);
                            }
                            else if ((cadObject is EndcapObject) && (((EndcapObject)cadObject).HoleSize == 0.0) && PiperunManager.Singleton.IsDrawableObject(cadObject, detector.Layer))
                            {
                                resultsDatabaseList[0].AddProductToBOM(partList, XmlReader.Singleton.GetIdFromNode(XmlReader.Node.ENDCAP), cadObject.PartNumber, 1);
                            }
                        }
                    }
                }

                // Pipes
                var fLength = (double)PipeTypeManager.pipeTypeManager.Length;
                // Pipe is listed in whole stock lengths, so the total is divided by the stock
                // length and rounded up. For example, 14.2 with a stock length of 6 gives 2.37, so
                // 3. A zero total gives 0, and ShowPipeDescription then adds no row.
                int pipeQuantity = (int)Math.Ceiling(pipeLength / fLength);
                ShowPipeDescription(pipeQuantity, dataTable);

                // Populate BOM datagrid
                foreach (BomProduct item in partList)
                {
                    // Values follow the header order: description, part number, count.
                    object[] rowData =
                    {
                        item.xmlProduct.Description,
                        item.xmlProduct.PartNumber,
                        item.count
                    };
                    dataTable.Rows.Add(rowData);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Adds one pipe row when quantity is positive. The description joins the pipe type name,
        /// the translated material in parentheses for material codes 0 to 3 (any other code adds
        /// nothing), the stock length and the metre unit. The return value is 0 on every path, and
        /// the caller does not use it.
        /// </summary>
        private double ShowPipeDescription(int quantity, DataTable dataTable)
        {
            try
            {
                if (quantity > 0)
                {
                    String material = "";
                    switch (PipeCAD.Misc.PipeTypeManager.pipeTypeManager.Material)
                    {
                        case 0:
                            material = " (" + PipeCAD.Languages.Translator.GetString("PIPETYPE_ABS", "ABS") + ") ";
                            break;
                        case 1:
                            material = " (" + PipeCAD.Languages.Translator.GetString("PIPETYPE_CPVC", "CPVC") + ") ";
                            break;
                        case 2:
                            material = " (" + PipeCAD.Languages.Translator.GetString("PIPETYPE_STAINLESS", "Stainless steel") + ") ";
                            break;
                        case 3:
                            material = " (" + PipeCAD.Languages.Translator.GetString("PIPETYPE_COPPER", "Copper") + ") ";
                            break;
                    }

                    // For example, name "Pipe", material 1 and length 6 give "Pipe (CPVC) 6 m".
                    var partNumber = PipeCAD.Misc.PipeTypeManager.pipeTypeManager.Name + material + PipeCAD.Misc.PipeTypeManager.pipeTypeManager.Length +
                        " " + PipeCAD.Languages.Translator.GetString("COMMON_METRES", "m");

                    object[] rowData =
                    {
                        partNumber, 
                        PipeCAD.Misc.PipeTypeManager.pipeTypeManager.PartNumber,
                        quantity
                    };
                    dataTable.Rows.Add(rowData);
                }
            }
            catch
            {
                // Ignore
            }

            return 0;
        }

        /// <summary>
        /// The project labels are filled first, then the tree, then the BOM. The tree must be
        /// rebuilt before CalculateBOM because the calculation reads its selected item.
        /// </summary>
        public void RefreshDatagrid()
        {
            try
            {
                // Display project information
                FillProjectInformation();

                // Update tree view
                FillTreeView(mainTreeView, _resultsDatabase);

                // Populate datagrid
                _dataTable = new DataTable();
                CalculateBOM(_dataTable);
                // The grid binds a view of the new table, and column sorting is turned off so the
                // pipe row stays first, followed by the parts in collection order.
                datagrid_BOMContents.ItemsSource = _dataTable.AsDataView();
                datagrid_BOMContents.CanUserSortColumns = false;
            }
            catch
            {
                // Ignore
            }
            finally
            {
                if (_dataTable != null)
                {
                    _dataTable.Dispose();
                }
            }
        }

        /// <summary>
        /// Rebuilds the local tree from the main window's tree. A root "Layout" item tagged -1 gets
        /// a copy of each visible top-level item, and each copy gets copies of that item's visible
        /// children, carrying over header and tag. CalculateBOM matches these tags against detector
        /// layer tags.
        /// </summary>
        private static void FillTreeView(TreeView mainTreeView, List<ResultsObjectDatabase> resultsDatabase)
        {
            try
            {
                mainTreeView.Items.Clear();
                // With an empty main tree the local tree stays empty, so CalculateBOM finds no
                // selection, the pipe quantity is 0, and the table holds only its header columns.
                if (MainWindow.Singleton.mainTreeView.Items.Count == 0)
                {
                    return;
                }

                // Add Layout
                var rootItem = new TreeViewItem();
                rootItem.Header = Translator.GetString("MENUITEM_LAYOUT", "Layout");
                rootItem.Tag = -1;

                // Add child items
                foreach (TreeViewItem item in MainWindow.Singleton.mainTreeView.Items)
                {
                    // Top-level items are filtered by IsVisible, which also depends on the item
                    // actually being shown in the main window. Their children are filtered by the
                    // Visibility property alone.
                    if (item.IsVisible)
                    {
                        var childLevel1 = new TreeViewItem();
                        childLevel1.Header = item.Header;
                        childLevel1.Tag = item.Tag;
                        childLevel1.Focusable = false;

                        // Add sub-child items
                        foreach (TreeViewItem child in item.Items)
                        {
                            if (child.Visibility == Visibility.Visible)
                            {
                                var childLevel2 = new TreeViewItem();
                                childLevel2.Header = child.Header;
                                childLevel2.Tag = child.Tag;
                                childLevel1.Items.Add(childLevel2);
                                childLevel1.IsExpanded = true;
                            }
                        }
                        rootItem.Items.Add(childLevel1);
                        rootItem.IsExpanded = true;
                    }
                }

                // Add root item to tree
                mainTreeView.Items.Add(rootItem);

                // Show layout as selected tree item
                if (mainTreeView.Items.Count > 0)
                {
                    ((TreeViewItem)mainTreeView.Items[0]).IsSelected = true;
                    ((TreeViewItem)mainTreeView.Items[0]).Focus();
                }
            }
            catch 
            {
                // Ignore
            }
        }

        /// <summary>
        /// Right justify quantity datagrid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGrid_AutoGeneratedColumns(object sender, EventArgs e)
        {
            // Runs after the grid generates columns from the bound table. When all three columns
            // are present, columns 1 and 2 (part number and quantity) get a right-aligned cell
            // style, and the description keeps the default.
            try
            {
                if (datagrid_BOMContents.Columns.Count == NUM_COLUMNS)
                {
                    // Create cell style object
                    var style = new Style(typeof(DataGridCell));

                    // Set right alignment for part number and quantity
                    style.Setters.Add(new Setter(HorizontalAlignmentProperty, HorizontalAlignment.Right));

                    // Justify the text within the cell
                    for (int i = 1; i < NUM_COLUMNS; i++)
                    {
                        datagrid_BOMContents.Columns[i].CellStyle = style;
                    }
                }
            }
            catch
            {
                // Ignore
            }
        }

        // Closing window
        private void Window_Closed(object sender, EventArgs e)
        {
            // Detaches the grid's source, clears the main window's reference to this window and
            // unsubscribes from the translator.
            datagrid_BOMContents.ItemsSource = null;
            MainWindow.Singleton.BOMWin = null;
            Translator.Singleton.PropertyChanged -= Translator_PropertyChanged;
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            // Printing passes the current table, the free-text box contents, the translated title
            // and the two-column project table. A null project table from a failed build is passed
            // on as is.
            var printer = new Printer();
            var projPropTable = GenerateBOMDatatableForPrinting();
            printer.PrintResults(_dataTable, tbx_bomText.Text, Translator.GetString("MENUITEM_BILLOFMATERIALS", "Bill of Materials"), projPropTable, null);
        }

        private DataTable GenerateBOMDatatableForPrinting()
        {
            try
            {
                var projectProperties = new DataTable();
                projectProperties.Columns.Add(new DataColumn());
                projectProperties.Columns.Add(new DataColumn());

                // Customer and contact information
                projectProperties.Rows.Add(new object[] {lbl_company.Content, lbl_companyText.Content});
                projectProperties.Rows.Add(new object[] {lbl_address.Content, lbl_addressText1.Content});
                projectProperties.Rows.Add(new object[] {string.Empty, lbl_addressText2.Content});
                projectProperties.Rows.Add(new object[] {string.Empty, lbl_addressText3.Content});
                projectProperties.Rows.Add(new object[] {string.Empty, lbl_addressText4.Content});
                projectProperties.Rows.Add(new object[] {lbl_phone.Content, lbl_phoneText.Content});
                projectProperties.Rows.Add(new object[] {lbl_contactName.Content, lbl_contactNameText.Content});
                projectProperties.Rows.Add(new object[] {lbl_contactTitle.Content, lbl_contactTitleText.Content});

                // Job information
                projectProperties.Rows.Add(new object[] {lbl_project.Content, lbl_projectText.Content});
                projectProperties.Rows.Add(new object[] {lbl_number.Content, lbl_numberText.Content});
                projectProperties.Rows.Add(new object[] {lbl_account.Content, lbl_accountText.Content});
                projectProperties.Rows.Add(new object[] {lbl_description.Content, lbl_descriptionText.Content});
                projectProperties.Rows.Add(new object[] {lbl_location.Content, lbl_locationText.Content});
                projectProperties.Rows.Add(new object[] {lbl_designer.Content, lbl_designerText.Content});
                projectProperties.Rows.Add(new object[] {lbl_installer.Content, lbl_installerText.Content});

                return projectProperties;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Recomputes the BOM for the newly selected tree item with the same steps RefreshDatagrid
        /// uses, without refilling the project labels or the tree.
        /// </summary>
        private void mainTreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            try
            {
                _dataTable = new DataTable();
                CalculateBOM(_dataTable);
                datagrid_BOMContents.ItemsSource = _dataTable.AsDataView();
                datagrid_BOMContents.CanUserSortColumns = false;
            }
            catch
            {
                // Ignore
            }
            finally
            {
                if (_dataTable != null)
                {
                    _dataTable.Dispose();
                }
            }
        }
        
        /// <summary>
        /// The CSV is written only when the dialog returns true; cancelling leaves nothing written.
        /// </summary>
        private void lblExport_Click(object sender, RoutedEventArgs e)
        {
            var saveFileDialog = new Microsoft.Win32.SaveFileDialog();
            saveFileDialog.DefaultExt = ".csv";
            saveFileDialog.Filter = "Comma Separated Values (*.csv) | *.csv";
            bool? dialogResult = saveFileDialog.ShowDialog();
            if (dialogResult == true)
            {
                SaveCSVFile(saveFileDialog.FileName);
            }
        }

        /// <summary>
        /// Writes the project caption/value pairs, a blank line, the column header, then each table
        /// row. Every field is quoted by CsvField, and each data row ends with a comma after its
        /// last field. An exception is shown with the "PipeCAD" caption, and the writer is disposed
        /// in finally either way.
        /// </summary>
        void SaveCSVFile(string filename)
        {
            StreamWriter sWriter = null;
            try
            {
                sWriter = new StreamWriter(filename);

                // Customer and contact information
                sWriter.WriteLine(CsvField(lbl_company.Content) + "," + CsvField(lbl_companyText.Content));
                sWriter.WriteLine(CsvField(lbl_address.Content) + "," + CsvField(lbl_addressText1.Content));
                sWriter.WriteLine("," + CsvField(lbl_addressText2.Content));
                sWriter.WriteLine("," + CsvField(lbl_addressText3.Content));
                sWriter.WriteLine("," + CsvField(lbl_addressText4.Content));
                sWriter.WriteLine(CsvField(lbl_phone.Content) + "," + CsvField(lbl_phoneText.Content));
                sWriter.WriteLine(CsvField(lbl_contactName.Content) + "," + CsvField(lbl_contactNameText.Content));
                sWriter.WriteLine(CsvField(lbl_contactTitle.Content) + "," + CsvField(lbl_contactTitleText.Content));

                // Job information
                sWriter.WriteLine(CsvField(lbl_project.Content) + "," + CsvField(lbl_projectText.Content));
                sWriter.WriteLine(CsvField(lbl_number.Content) + "," + CsvField(lbl_numberText.Content));
                sWriter.WriteLine(CsvField(lbl_account.Content) + "," + CsvField(lbl_accountText.Content));
                sWriter.WriteLine(CsvField(lbl_description.Content) + "," + CsvField(lbl_descriptionText.Content));
                sWriter.WriteLine(CsvField(lbl_location.Content) + "," + CsvField(lbl_locationText.Content));
                sWriter.WriteLine(CsvField(lbl_designer.Content) + "," + CsvField(lbl_designerText.Content));
                sWriter.WriteLine(CsvField(lbl_installer.Content) + "," + CsvField(lbl_installerText.Content));

                sWriter.WriteLine();

                // Write the datagrid
                sWriter.WriteLine(CsvField(Translator.GetString("PROJ_PROPS_DESCRIPTION", "Description")) + "," + CsvField(Translator.GetString("BOM_PARTNUMBER", "Part number")) + "," + CsvField(Translator.GetString("BOM_QUANTITY", "Quantity")));
                // Rows come from _dataTable, so the export lists whatever was last calculated for
                // the selected tree item.
                for (int i = 0; i < _dataTable.Rows.Count; i++)
                {
                    string contents = string.Empty;
                    foreach (var item in _dataTable.Rows[i].ItemArray)
                    {
                        contents += CsvField(item) + ",";
                    }
                    sWriter.WriteLine(contents);
                }

                sWriter.Flush();
                sWriter.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PipeCAD");
            }
            finally
            {
                if (sWriter != null)
                {
                    sWriter.Dispose();
                }
            }
        }

        /// <summary>
        /// Wraps every field in quotes and doubles any embedded quote, so commas and quotes stay
        /// inside one field. For example, 6" pipe, ABS becomes "6"" pipe, ABS". A null value
        /// becomes "".
        /// </summary>
        private static string CsvField(object value)
        {
            var text = value == null ? string.Empty : value.ToString();
            return "\"" + text.Replace("\"", "\"\"") + "\"";
        }
    }
}
