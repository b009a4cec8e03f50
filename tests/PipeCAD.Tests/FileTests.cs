using System.Runtime.CompilerServices;
using CustomDXF;
using PipeCAD.Core;
using PipeCAD.Misc;
using Xunit;

namespace PipeCAD.Tests
{
    [Collection("PipeCAD")]
    public class FileTests
    {
        public FileTests()
        {
            Env.Fresh();
        }

        private static bool Parse(Save save, string method, string line)
        {
            return (bool)Env.Call(save, method, line);
        }

        [Fact]
        public void SaveReadsTheOldTextFormat()
        {
            // An old layout: name, version, view, pipe, default sizes and calculation options, then object
            // lines after an id and a coordinates line. OpenPreviousPipeCAD places the detector, pipes and
            // holes through MainWindow, so it can't be compiled here: its parsers are called in its order.
            string[] lines =
            {
                "PipeCAD2", "13",
                "0,0,0,0,0,0,0.5,80,0,0,0,0,0,0.3",
                "Old pipe,20,25,4",
                "3.5,4,3,1.5,7,19,0.25",
                "90,0.5,2,6,100,0.3,6,8",
                "id", "coords",
                "15,0,0,0,0,0,0,Acme Ltd,0,1 High Street,0,Springfield,0,,0,,0,555 0100,0,J. Smith,0,Engineer",
                "16,0,0,0,0,0,0,Warehouse,0,P-42,0,ACC-7,0,Two floors",
                "12,0,0,0,0,0,0,0,0,0,Loading bay",
                "9,0,0,0,0,0,0,0,0,0,an arc is skipped",
            };
            Save save = new Save();
            Env.Set(save, "_version", int.Parse(lines[1]));
            Assert.True(Parse(save, "ParseViewInfo", lines[2]));
            Assert.Equal((80.0, 0.5, false, 0.3), (Zoomer.Singleton.Area, Zoomer.Singleton.Granularity, Zoomer.Singleton.SnapVisibility, HoleSizes.Singleton.PointRadius));

            // The next three parsers then store the values in the settings file, whose writer needs WPF
            // here: what they read is checked in the settings objects.
            Parse(save, "ParsePipeInfo", lines[3]);
            PipeTypeManager pipe = PipeTypeManager.pipeTypeManager;
            Assert.Equal(("Old pipe", 20.0, 25.0, 4.0), (pipe.Name, pipe.InsideDiameter, pipe.OutsideDiameter, pipe.Length));
            Parse(save, "ParsePipeDefault", lines[4]);
            HoleSizes h = HoleSizes.Singleton;
            Assert.Equal(new[] { 3.5, 4, 3, 1.5, 7, 19, 0.25 }, new[] { h.HoleSize, h.EndcapSize, h.CapillarySize, h.CapillaryLength, h.CapillaryBore, h.BendRadius, h.PointRadius });
            Parse(save, "ParseHoleCalcOptions", lines[5]);
            CalcOptions o = CalcOptions.Singleton;
            Assert.Equal(new[] { 90, 0.5, 2, 6, 100, 0.3 }, new[] { o.BalanceMinLimit, o.HoleSizeChange, o.MinHoleSize, o.MaxHoleSize, o.MaxTransitTime, o.Sensitivity });
            // DetectorObject's enum is read by name: naming it here would load the WPF class around it.
            Assert.Equal(("NANO", 8), (typeof(CalcOptions).GetField("DetectorType").GetValue(o).ToString(), (int)Env.Get(save, "_aspirationspeed")));

            for (int i = 8; i < lines.Length; i++)
            {
                Assert.True(Parse(save, "ParseObjectLine", lines[i]));
            }
            ProjProperties p = ProjProperties.Singleton;
            Assert.Equal(new[] { "Acme Ltd", "1 High Street", "Springfield", "", "555 0100", "J. Smith", "Engineer" },
                new[] { p.CompanyName, p.Address1, p.Address2, p.Address3, p.PhoneNumber, p.ContactName, p.ContactTitle });
            Assert.Equal(new[] { "Warehouse", "P-42", "ACC-7", "Two floors", "Loading bay" },
                new[] { p.ProjectName, p.ProjectNumber, p.ProjectAccount, p.Description, p.Location });

            // Coordinates of object lines: tenths of a millimetre from version 13, decimetres before.
            Coordinate c = (Coordinate)Env.Call(save, "GetCoordFromFile", "1,123000,-45000,7000".Split(','), 1);
            Assert.Equal((12.3, -4.5, 0.7), (c.X, c.Y, c.Z));
            Env.Set(save, "_version", 12);
            c = (Coordinate)Env.Call(save, "GetCoordFromFile", "1,123,-45,7".Split(','), 1);
            Assert.Equal((12.3, -4.5, 0.7), (c.X, c.Y, c.Z));
            Assert.Null(Env.Call(save, "GetCoordFromFile", "1,12,x,7".Split(','), 1));

            // A company or project line may end after the tag of a field it does not hold.
            Assert.True(Parse(save, "ParseObjectLine", "15,0,0,0,0,0,0,Acme Ltd,0"));
            Assert.True(Parse(save, "ParseObjectLine", "16,0,0,0,0,0,0,Warehouse,0,P-42,0"));
            Assert.Equal(("Acme Ltd", "Warehouse", "P-42"), (p.CompanyName, p.ProjectName, p.ProjectNumber));
        }

        [Fact]
        public void SaveRejectsBrokenOldLinesAndKeepsTheSettings()
        {
            Save save = new Save();
            Assert.False(Parse(save, "ParseViewInfo", "0,0,0,0,0,0,0.5,80"));
            Assert.False(Parse(save, "ParseViewInfo", "0,0,0,0,0,0,fine,80,1,0,0,0,0,0.3"));
            Assert.False(Parse(save, "ParseObjectLine", "x,0,0,0"));
            Assert.False(Parse(save, "ParsePipeInfo", "Old pipe,20,25"));
            Assert.False(Parse(save, "ParsePipeInfo", "Old pipe,20,x,4"));
            Assert.False(Parse(save, "ParsePipeDefault", "3.5,4,3,1.5,7,19"));
            Assert.False(Parse(save, "ParsePipeDefault", "3.5,4,3,1.5,7,19,x"));
            Assert.False(Parse(save, "ParseHoleCalcOptions", "90,0.5,2,6,100,0.3,6"));
            Assert.False(Parse(save, "ParseHoleCalcOptions", "90,0.5,2,6,100,0.3,six,8"));
            Assert.Equal((100.0, "Pipe 3/4\"", 3.0, 0.0), (Zoomer.Singleton.Area, PipeTypeManager.pipeTypeManager.Name, HoleSizes.Singleton.HoleSize, CalcOptions.Singleton.BalanceMinLimit));
        }

        [Fact]
        public void FireDynamicsPlacesWallsBetweenOutlineEnds()
        {
            // The exporter itself walks the floor's WPF CadObjects, so only its wall geometry runs here.
            FireDynamics fds = (FireDynamics)RuntimeHelpers.GetUninitializedObject(typeof(FireDynamics));
            // Walls between two outline ends: from the lower end, as long as the gap, or inward to the start.
            object[] a = { 2.0, 5.0, 0.0, 0.0, 0.0 };
            Env.Call(fds, "CalcPointAndSize", a);
            Assert.Equal((2.0, 3.0), ((double)a[3], (double)a[4]));
            a = new object[] { 5.0, 2.0, 0.0, 0.0, 0.0 };
            Env.Call(fds, "CalcPointAndSize", a);
            Assert.Equal((2.0, 3.0), ((double)a[3], (double)a[4]));
            a = new object[] { 3.0, 3.0, 5.0, 0.0, 0.0 };
            Env.Call(fds, "CalcPointAndSize", a);
            Assert.Equal((3.0, 2.0), ((double)a[3], (double)a[4]));
            a = new object[] { 3.0, 3.0, 1.0, 0.0, 0.0 };
            Env.Call(fds, "CalcPointAndSize", a);
            Assert.Equal((1.0, 2.0), ((double)a[3], (double)a[4]));
        }

        [Fact]
        public void DxfExportPlacesTheEntitiesOfAnInsertedBlock()
        {
            // Export walks the floor's TreeViewItem and CadObjects; the block arithmetic it uses for an
            // imported drawing runs here: (1,2) turned by 90 degrees about the insert point (10,20).
            DxfExport export = new DxfExport();
            Vector3 at = new Vector3(10, 20, 0);
            Vector3 p = (Vector3)Env.Call(export, "GetRotatedPosition", new Vector3(1, 2, 5), 1.0, 0.0, 90.0, new Vector3(1, 1, 1), at);
            Assert.Equal((8.0, 21.0, 5.0), (p.X, p.Y, p.Z));
            // Mirrored along X, and turned the other way for a block with a negative Z scale.
            p = (Vector3)Env.Call(export, "GetRotatedPosition", new Vector2(1, 2), 1.0, 0.0, 90.0, new Vector3(-1, 1, 1), at);
            Assert.Equal((12.0, 21.0, 0.0), (p.X, p.Y, p.Z));
            p = (Vector3)Env.Call(export, "GetRotatedPosition", new Vector2(1, 2), 1.0, 0.0, 90.0, new Vector3(1, 1, -1), at);
            Assert.Equal((8.0, 19.0, 0.0), (p.X, p.Y, p.Z));
            // A block inserted at twice its size: (1,2) becomes (2,4) before the turn.
            p = (Vector3)Env.Call(export, "GetRotatedPosition", new Vector2(1, 2), 1.0, 0.0, 90.0, new Vector3(2, 2, 1), at);
            Assert.Equal((6.0, 22.0, 0.0), (p.X, p.Y, p.Z));
        }
    }
}
