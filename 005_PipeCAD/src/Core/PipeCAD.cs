using System.Collections.Generic;
using System.Linq;
using PipeCAD.CadObjects;

namespace PipeCAD.Core
{
    public class Pipecad
    {
        public PipecadObjectDatabase ObjectsDatabase; //The CAD database
        public List<ResultsObjectDatabase> ResultsDatabaseList; //Contains all results generates for each new piperun.

        private static Pipecad _singleton;  //Singleton
        public static Pipecad Singleton
        {
            get
            {
                if (_singleton == null)
                {
                    _singleton = new Pipecad();
                }
                return _singleton;
            }
            set { if (_singleton != value) { _singleton = value; } }
        }

        /// <summary>
        /// Function is used to reset everything to default, typically when the client would like to start a new file.
        /// </summary>
        public void New(bool nonDisposable = false)
        {
            try
            {
                //Take note that this function is running on a separate thread. A lot of UI setting are contained in this function
                //to ensure that they are all undertaken by the same thread. If called in other function, error with multithread will be thrown.
                Singleton = this;

                //Clear previous CAD objects.
                if (ObjectsDatabase != null) { ObjectsDatabase.ClearAll(); }                //Clear the CAD database.
                ObjectsDatabase = new PipecadObjectDatabase();                              //Create a new one of the CAD database.
                CloseWindows();                                                             //Close external windows

                //New functions will only kick in if it is disposable.
                if (!nonDisposable)
                {
                    if (Misc.Undoer.undoer != null) { Misc.Undoer.undoer.Dispose(); }                               //Clear undo and redo database
                    if (Misc.ProjProperties.Singleton != null) { Misc.ProjProperties.Singleton.Dispose(); }         //Clear project properties settings
                    if (Misc.HoleSizes.Singleton != null) { Misc.HoleSizes.Singleton.Dispose(); }                   //Clear the hole sizes
                    if (Misc.PipeTypeManager.pipeTypeManager != null) { Misc.PipeTypeManager.pipeTypeManager.Dispose(); } //Clear the pipe types
                    if (Drawings.PiperunManager.Singleton != null) { Drawings.PiperunManager.Singleton.Dispose(); }//Clear the list of piperuns.

                    new Misc.Undoer();                                                          //Create new undoer and redoer object
                    new Misc.ProjProperties();                                                  //Create new project properties object
                    new Misc.CalcOptions();                                                     //Create new Calculation Options object
                    new Misc.HoleSizes();                                                       //Create new Hole sizes object
                    new Misc.PipeTypeManager();                                                 //Create a new pipe type manager
                    new Drawings.PiperunManager();                                              //Create a new piperun manager
                }

                ResultsDatabaseList = new List<ResultsObjectDatabase>();                    //Clear the results for each piperun
                Drawings.Snapgrid.Singleton.Reset();                                        //Reset the snapgrod.

                MainWindow.Singleton.EnableExternalWindows(false);                          //Disable external windows at ribbontab bar
                MainWindow.Singleton.menuItem_PipeType.IsEnabled = true;                    //Enable pipe type setting
                MainWindow.Singleton.menuItem_HoleSizes.IsEnabled = true;                   //Enable hole setings at first time of use
                MainWindow.Singleton.menuItem_PointRadius.IsEnabled = true;                 //Enable points radius setting at first time of use
                MainWindow.Singleton.menuItem_References.IsEnabled = true;                  //Enable references setting at first time of use
                MainWindow.Singleton.menuItem_Move.IsEnabled = true;                        //Enable move function at first time of use
                MainWindow.Singleton.menuItem_Paste.IsEnabled = false;                      //Disable paste function at first time of use
                switch (Misc.Zoomer.Singleton.DefaultView)                                  //set the initial view
                {
                    case 0:
                        Drawings.PiperunManager.Singleton.CurrentView = Common.View.PLAN_VIEW;
                        MainWindow.Singleton.RefreshViewsBackground(MainWindow.Singleton.menuItem_PlanView);
                        break;
                    case 1:
                        Drawings.PiperunManager.Singleton.CurrentView = Common.View.FRONT_VIEW;
                        MainWindow.Singleton.RefreshViewsBackground(MainWindow.Singleton.menuItem_FrontView);
                        break;
                    case 2:
                        Drawings.PiperunManager.Singleton.CurrentView = Common.View.SIDE_VIEW;
                        MainWindow.Singleton.RefreshViewsBackground(MainWindow.Singleton.menuItem_SideView);
                        break;
                    default:
                        Drawings.PiperunManager.Singleton.CurrentView = Common.View.THREED_VIEW;
                        MainWindow.Singleton.RefreshViewsBackground(MainWindow.Singleton.menuItem_ThreeDView);
                        break;
                }

                Drawings.PiperunManager.Singleton.ResetTagIdentifier();                     //Reset the tag identifier state
                Drawings.Snapgrid.Singleton.CenterAxisToPosition(new Misc.Coordinate(0, 0, 0));    //Center the view
            }
            catch //Function is created when recongnising that during closing of the program, when resetting at the ObjectDatabase, some of the drawings are already deleted,
            {     //hence will throw an error. Visualstudio will then code an error break. Soltuion is to check when it is null to prevent an error from happening.
                  //Unfortunately, the check is not placed in ObjectDatabase.ClearAll() because it will affect the Undoer / Redoer.
            }
        }

        /// <summary>
        /// Function to reset the snapgrid to the default zooming level
        /// </summary>
        public void ZoomWindow()
        {
            Drawings.Snapgrid.Singleton.Reset();    //Reset snapgrid to default zooming level
            RedrawAllObjects(false);    //Redraw all objects without centering the pipes.
        }

        /// <summary>
        /// Function to update the window with the right datasource.
        /// </summary>
        /// <param name="updateLayer">Indicates if the layer should also be changed at the same time as well.</param>
        public void RefreshWindows(bool updateLayer = true)
        {
            if (MainWindow.Singleton.BOMWin != null) { MainWindow.Singleton.BOMWin.RefreshDatagrid(); }
            if (MainWindow.Singleton.ResultsWin != null) { MainWindow.Singleton.ResultsWin.RefreshDatagrid(updateLayer); }
            if (MainWindow.Singleton.PipeScheduleWin != null) { MainWindow.Singleton.PipeScheduleWin.RefreshDatagrid(updateLayer); }
            if (MainWindow.Singleton.DrillScheduleWin != null) { MainWindow.Singleton.DrillScheduleWin.RefreshDatagrid(updateLayer); }
        }

        /// <summary>
        /// Function to close all the windows, mainly for use when reseting the viewer
        /// </summary>
        public void CloseWindows()
        {
            //Close the external datagrids
            if (MainWindow.Singleton.BOMWin != null) { MainWindow.Singleton.BOMWin.Close(); MainWindow.Singleton.BOMWin = null; }
            if (MainWindow.Singleton.ResultsWin != null) { MainWindow.Singleton.ResultsWin.Close(); MainWindow.Singleton.ResultsWin = null; }
            if (MainWindow.Singleton.PipeScheduleWin != null) { MainWindow.Singleton.PipeScheduleWin.Close(); MainWindow.Singleton.PipeScheduleWin = null; }
            if (MainWindow.Singleton.DrillScheduleWin != null) { MainWindow.Singleton.DrillScheduleWin.Close(); MainWindow.Singleton.DrillScheduleWin = null; }

            if (this.ObjectsDatabase != null)
            {
                //Close the property dialogs
                foreach (CadObject p in this.ObjectsDatabase.CadObjectsDatabase)
                {
                    if (p.PropertiesDialog != null) { p.PropertiesDialog.Close(); p.PropertiesDialog = null; }
                }
            }
        }

        /// <summary>
        /// Function to indicates that the objects has been added.
        /// </summary>
        public void AddObject(CadObject cadObject)
        {
            //Mark that there are changes made to the project.
            Common.ProjectChanged = true;

            //Add new object if necessary.
            if (this.ObjectsDatabase != null && cadObject != null)
            { this.ObjectsDatabase.Add(cadObject); };
        }

        /// <summary>
        /// Function to indicates that the objects has been removed.
        /// </summary>
        public void RemoveObject(CadObject cadObject)
        {
            //Mark that there are changes made to the project.
            Common.ProjectChanged = true;

            //Remove object if necessary.
            if (this.ObjectsDatabase != null && cadObject != null)
            { this.ObjectsDatabase.Remove(cadObject); };
        }

        /// <summary>
        /// Function to redraw every drawing based on their current value.
        /// </summary>
        public void RedrawAllObjects(bool center = false)
        {
            //Had faced a problem where one of the object will throw an error if the user zoom the viewer too large or too small.
            //In order to avoid the whole program from throwing an error resulting in a force quits, the whole code is placed in
            //the try...catch, so it will not force quits.
            try
            {
                //Clear all the drawings
                MainWindow.Singleton.grid_SnapGrid.Children.Clear();
                
                //Redraw all drawing objects and DXF objects first.
                foreach (CadObject cadObject in 
                    ObjectsDatabase.CadObjectsDatabase.Where(s => s is DrawingObject || s is DxfObject))
                { cadObject.DrawObject(); }

                //Redraw all label objects.
                foreach (CadObject cadObject in
                    ObjectsDatabase.CadObjectsDatabase.Where(s => s is LabelObject))
                { cadObject.DrawObject(); }

                //Redraw the rest of the object, which is the pipes. Need to leave these for the last because pipes will refer to these objects.
                foreach (CadObject cadObject in
                    ObjectsDatabase.CadObjectsDatabase.Where(s => !(s is LabelObject) && !(s is DrawingObject) && !(s is DxfObject)))
                { cadObject.DrawObject(); }

                //Center the pipe runs, search for the current run's detector first, if detector is null, search if there's any detector at all
                //If there is any detector return it, center the pipe, else set the center to origin.
                if (center)
                {
                    DetectorObject detector = ObjectsDatabase.GetDetectorFromPipeRun(Drawings.PiperunManager.Singleton.CurrentPipe);
                    if (detector == null){ detector = ObjectsDatabase.GetDetector(); }
                    if (detector == null)
                    { Drawings.Snapgrid.Singleton.CenterAxisToPosition(new Misc.Coordinate(0, 0, 0)); }
                    else
                    { Drawings.Snapgrid.Singleton.CenterAxisToPosition(detector.StartPosition); }
                }

                //Refresh the 3d view
                Misc.Populate3D.Singleton.RefreshDrawing();

                //Move items at back to the front of the items to be displayed.
                Misc.Populate3D.Singleton.EditCadObject(null);
            }
            catch { }
        }

        /// <summary>
        /// Function to get the 3D position
        /// </summary>
        public Misc.Coordinate GetZCoordinateFromPosition(Misc.Coordinate snapPosition)
        {
            foreach (CadObject cadObject in ObjectsDatabase.CadObjectsDatabase)
            {
                if (cadObject is Cad2ptObject)
                {
                    Cad2ptObject o = (Cad2ptObject)cadObject;
                    if (o.EndPosition.AreCoordinatesEqual(snapPosition))
                    { return o.EndPosition; }
                }
                if (cadObject.StartPosition.AreCoordinatesEqual(snapPosition))
                { return cadObject.StartPosition; }
            }
            return snapPosition;
        }
    }
}
