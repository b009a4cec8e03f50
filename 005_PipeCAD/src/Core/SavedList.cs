using System.Collections.Generic;

namespace PipeCAD.Core
{
    /// <summary>
    /// This class holds a list in which we store the identifier which we save automatically
    /// each class object that inherits from CadObject doesn't know about.
    /// (the cadobject position).
    /// </summary>
    public class SavedList
    {
        // These are the identifier lists
        public List<int> pipeIds;
        public List<int> holeIds;
        public List<int> ancillaryIds;

        // This list is used for store the tpiece, because this type of object
        // doesn't have so many properties like the rest of the objects have.
        // (they are build making use of pieces).
        public List<TPiece> tPieceList;
    }
}
