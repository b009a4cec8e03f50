using System.Collections.Generic;
using System.IO;
using System.Windows.Controls;
using System.Xml.Serialization;
using PipeCAD.Core;
using PipeCAD.Drawings;

namespace PipeCAD.Misc
{
    /// <summary>
    /// Undo and redo of the layout. Before each change the layout is stored as the project file
    /// stores it (a serialized PipeLayout); undoing or redoing loads a stored layout back.
    /// </summary>
    public class Undoer
    {
        public static Undoer undoer;

        private static XmlSerializer _serializer;

        private readonly List<Snapshot> _undoList = new List<Snapshot>();
        private readonly List<Snapshot> _redoList = new List<Snapshot>();

        /// <summary>
        /// A stored layout and the number of floors and results it holds
        /// </summary>
        private class Snapshot
        {
            public string Layout;
            public int Floors;
            public int Results;
        }

        public Undoer()
        {
            undoer = this;
        }

        public void Dispose()
        {
            _undoList.Clear();
            _redoList.Clear();
            undoer = null;
            RefreshButtons();
        }

        /// <summary>
        /// Stores the layout as it is now: for undo before a change, which makes the redo list
        /// void, or for redo when an undo replaces it.
        /// </summary>
        /// <param name="redo">Store for redo instead of undo</param>
        public void ManageUndo(bool redo)
        {
            Snapshot snapshot = Take();
            if (snapshot == null)
            {
                return;
            }

            if (redo)
            {
                Push(_redoList, snapshot);
            }
            else
            {
                Push(_undoList, snapshot);
                _redoList.Clear();
            }
            RefreshButtons();
        }

        public void Undo()
        {
            if (_undoList.Count == 0)
            {
                return;
            }
            ManageUndo(true);
            Restore(Pop(_undoList));
            RefreshButtons();
        }

        public void Redo()
        {
            if (_redoList.Count == 0)
            {
                return;
            }
            Snapshot current = Take();
            if (current != null)
            {
                Push(_undoList, current);
            }
            Restore(Pop(_redoList));
            RefreshButtons();
        }

        /// <summary>
        /// Undo and redo are enabled while their lists hold a layout
        /// </summary>
        private void RefreshButtons()
        {
            MainWindow.Singleton.menuItem_Undo.IsEnabled = _undoList.Count > 0;
            MainWindow.Singleton.menuItem_Redo.IsEnabled = _redoList.Count > 0;
        }

        private static void Push(List<Snapshot> list, Snapshot snapshot)
        {
            list.Add(snapshot);
            if (list.Count > Common.MAX_UNDO_OPERATIONS)
            {
                list.RemoveAt(0);
            }
        }

        private static Snapshot Pop(List<Snapshot> list)
        {
            Snapshot snapshot = list[list.Count - 1];
            list.RemoveAt(list.Count - 1);
            return snapshot;
        }

        private static XmlSerializer Serializer
        {
            get
            {
                if (_serializer == null)
                {
                    _serializer = new XmlSerializer(typeof(PipeLayout));
                }
                return _serializer;
            }
        }

        private static Snapshot Take()
        {
            try
            {
                if (Pipecad.Singleton.ObjectsDatabase == null)
                {
                    return null;
                }

                PipeLayout layout = new PipeLayout();
                using (StringWriter writer = new StringWriter())
                {
                    Serializer.Serialize(writer, layout);
                    return new Snapshot
                    {
                        Layout = writer.ToString(),
                        Floors = layout.floorDatabase == null ? 0 : layout.floorDatabase.Count,
                        Results = layout.resultsDatabase == null ? 0 : layout.resultsDatabase.Count
                    };
                }
            }
            catch
            {
                return null;
            }
        }

        private static void Restore(Snapshot snapshot)
        {
            try
            {
                TreeViewItem current = PiperunManager.Singleton.CurrentPipe;
                int currentTag = current == null ? -1 : (int)current.Tag;

                PipeLayout layout;
                using (StringReader reader = new StringReader(snapshot.Layout))
                {
                    layout = (PipeLayout)Serializer.Deserialize(reader);
                }

                // The deserializer first runs the PipeLayout constructor, which collects the layout shown
                // now, and appends the stored floors and results to those lists. LoadValues skips the
                // first floor, the one an opened file brings from the empty project it replaces.
                List<Floor> floors = layout.floorDatabase.GetRange(layout.floorDatabase.Count - snapshot.Floors, snapshot.Floors);
                layout.floorDatabase = new List<Floor> { new Floor() };
                layout.floorDatabase.AddRange(floors);
                if (layout.resultsDatabase != null)
                {
                    layout.resultsDatabase = layout.resultsDatabase.GetRange(layout.resultsDatabase.Count - snapshot.Results, snapshot.Results);
                }

                TreeViewItem first = layout.LoadValues(Save.ConvertUnits.NO_CONVERSION);

                // Back on the pipe run that was current, or on the first floor if it is gone
                if (PiperunManager.GetTreeViewItemFromIdentifier(currentTag) == null && first != null)
                {
                    currentTag = (int)first.Tag;
                }
                PiperunManager.Singleton.SelectPipeRun(currentTag, true);
                Common.ProjectChanged = true;
            }
            catch
            {
            }
        }
    }
}
