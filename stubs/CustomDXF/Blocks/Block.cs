/*
 * Stand-in for CustomDXF.Blocks.Block (the library is not served): a named block of entities
 * from the BLOCKS section, placed by its base point.
 */
using System;
using System.Collections.Generic;
using CustomDXF.Entities;

namespace CustomDXF.Blocks
{
    [Serializable]
    public class Block
    {
        public Block(string name)
        {
            Name = name;
            Entities = new List<EntityObject>();
        }

        public string Name { get; private set; }
        public Vector3 Position { get; set; }
        public List<EntityObject> Entities { get; private set; }
    }
}
