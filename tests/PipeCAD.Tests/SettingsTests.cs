using System.IO;
using PipeCAD.Core;
using PipeCAD.Languages;
using PipeCAD.Misc;
using Xunit;
using E = PipeCAD.Languages.ErrorMsg.ErrorType;

namespace PipeCAD.Tests
{
    /// <summary>
    /// Settings, languages and units. XmlReader's writers and list readers show a WPF MessageBox when they
    /// fail, so they can't even be compiled here; its constructor and readers of single values can.
    /// </summary>
    [Collection("PipeCAD")]
    public class SettingsTests
    {
        [Fact]
        public void XmlReaderCreatesAndReadsItsDefaultsFiles()
        {
            Env.Fresh();
            XmlReader xml = XmlReader.Singleton;
            Assert.True(File.Exists(Env.ConfigFile));
            Assert.True(File.Exists(Env.DataFile));

            Assert.Equal("24", xml.GetData(XmlReader.Title.APP_SETTINGS, XmlReader.Node.MAXDETECTORS));
            Assert.Equal("none", xml.GetData(XmlReader.Title.USER, XmlReader.Node.ABSPIPE, "none"));
            Assert.Equal(23, xml.XmlProductList.Count);
            Assert.Equal("9-10925", xml.GetProductObject("SamplingPoint", 2).PartNumber);
            // An id the product list lacks is described by itself, without a part number.
            Assert.Equal(("Burner", ""), (xml.GetProductObject("Burner", 0).Description, xml.GetProductObject("Burner", 0).PartNumber));
            Assert.Equal("Pipe 3/4\"", xml.GetInternalData(XmlReader.InternalTitle.PIPE, XmlReader.InternalNode.DEFAULT));
            Assert.Equal("0.03", xml.GetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS, XmlReader.Node.MODULASER, XmlReader.InternalNode.SENSITIVITY));

            // A broken settings file gives the default for that read and is written anew.
            File.WriteAllText(Env.ConfigFile, "<PipeCAD><User>");
            Assert.Equal("?", xml.GetData(XmlReader.Title.APP_SETTINGS, XmlReader.Node.MAXDETECTORS, "?"));
            Assert.Equal("24", xml.GetData(XmlReader.Title.APP_SETTINGS, XmlReader.Node.MAXDETECTORS));

            // A settings file broken before the start is written anew, and its products are read again.
            File.WriteAllText(Env.ConfigFile, "<PipeCAD><User>");
            xml = new XmlReader();
            Assert.Equal(23, xml.XmlProductList.Count);
            Assert.Equal("9-10925", xml.GetProductObject("SamplingPoint", 2).PartNumber);
        }

        [Fact]
        public void TranslatorConvertsAndParsesMetricAndUS()
        {
            Env.Fresh();
            Translator tr = Translator.Singleton;
            Assert.Equal((false, true), (tr.IsUSLanguage, tr.IsEN54Language));
            Assert.Equal("Export to CSV", Translator.GetString("BOM_EXPORT", "?"));
            Assert.Equal("fallback", Translator.GetString("NO_SUCH_KEY", "fallback"));
            // Metric: layout values are metres and millimetres already, only rounded.
            Assert.Equal((12.346, 21.0, 20.0, 2.0), (tr.Convert2Meters(12.3456, 3), tr.Convert2Millimeters(21, 3), tr.Convert2Fahrenheit(20, 1), tr.Convert2Feet(2)));
            Assert.Equal("12.3", tr.Convert2CubicFoot(12.34));
            // Numbers in either decimal notation, fractions of inches, and 0 for no number.
            Assert.Equal(new[] { 3.5, 3.5, 1.296875, -0.75, 0, 0 }, new[] { tr.DoubleParse("3,5"), tr.DoubleParse(" 3.5 "), tr.DoubleParse("1 19/64"), tr.DoubleParse("-3/4"), tr.DoubleParse("1/0"), tr.DoubleParse(null) });
            Assert.Equal((7, 0), (tr.IntParse("7"), tr.IntParse("7.5")));

            Env.Fresh(us: true);
            Assert.Equal((true, false), (tr.IsUSLanguage, tr.IsEN54Language));
            // US: the layout is in feet and inches, shown in Fahrenheit and cubic feet per minute.
            Assert.Equal((3.048, 19.05, 1.0, 3.2808399), (tr.Convert2Meters(10, 3), tr.Convert2Millimeters(0.75, 3), tr.Convert2Inches(25.4, 3), tr.Convert2Feet(1)));
            Assert.Equal((68.0, 20.0), (tr.Convert2Fahrenheit(20, 1), tr.Convert2Degrees(68, 1)));
            Assert.Equal("1.00", tr.Convert2CubicFoot(28.3168));
            Assert.Equal(new[] { "1 19/64", "3/4", "2", "-1/64" }, new[] { tr.DoubleToFraction(1.298), tr.DoubleToFraction(0.75), tr.DoubleToFraction(1.999), tr.DoubleToFraction(-0.015) });
            // A metric file opened in US mode: coordinates in metres become feet (to the tenth a Coordinate keeps).
            Coordinate c = tr.TranslateCoordinate(1, 2, -3, Save.ConvertUnits.CONVERT_2_IMPERIAL);
            Assert.Equal((3.3, 6.6, -9.8), (c.X, c.Y, c.Z));
            c = tr.TranslateCoordinate(10, 0, 0, Save.ConvertUnits.CONVERT_2_METRIC);
            Assert.Equal(3.0, c.X);
        }

        [Fact]
        public void PipeTypeManagerTakesTheDefaultPipeAndChecksPipeSizes()
        {
            Env.Fresh();
            PipeTypeManager pipe = PipeTypeManager.pipeTypeManager;
            Assert.Equal(("Pipe 3/4\"", 1.5), (pipe.Name, pipe.ClipsDistance));
            Assert.Equal(new[] { E.ERR_NEWPIPE_INTERNAL, E.ERR_NOERROR, E.ERR_NEWPIPE_INTERNAL },
                new[] { pipe.CheckInsideDiameter(15.9), pipe.CheckInsideDiameter(24), pipe.CheckInsideDiameter(24.1) });
            Assert.Equal(new[] { E.ERR_NEWPIPE_OUTSIDEDIAMETER, E.ERR_NOERROR, E.ERR_NEWPIPE_LENGTH, E.ERR_NOERROR },
                new[] { pipe.CheckOutsideDiameter(32.5), pipe.CheckOutsideDiameter(16), pipe.CheckPipeLength(0.9), pipe.CheckPipeLength(16) });
            // Sizes too small for a pipe fall back to the standard 21/25 mm pipe, clips to every 1.5 m.
            pipe.InsideDiameter = 10;
            pipe.OutsideDiameter = 15;
            pipe.Length = 0.5;
            pipe.ClipsDistance = 0;
            Assert.Equal((21.0, 25.0, 3.0, 1.5), (pipe.InsideDiameter, pipe.OutsideDiameter, pipe.Length, pipe.ClipsDistance));
            pipe.Material = 2;
            Assert.Equal(0.000002, pipe.PipeRugosity);

            Env.Fresh(us: true);
            pipe = PipeTypeManager.pipeTypeManager;
            Assert.Equal(new[] { E.ERR_NEWPIPE_INTERNAL, E.ERR_NOERROR, E.ERR_NEWPIPE_OUTSIDEDIAMETER, E.ERR_NEWPIPE_LENGTH, E.ERR_NOERROR },
                new[] { pipe.CheckInsideDiameter(0.6), pipe.CheckInsideDiameter(0.75), pipe.CheckOutsideDiameter(1.3), pipe.CheckPipeLength(3), pipe.CheckPipeLength(52.5) });
            pipe.InsideDiameter = 0.5;
            pipe.Length = 3;
            Assert.Equal((0.75, 15.0), (pipe.InsideDiameter, pipe.Length));
        }

        [Fact]
        public void CalcOptionsChecksItsLimitsInBothUnits()
        {
            Env.Fresh();
            CalcOptions o = CalcOptions.Singleton;
            Assert.Equal(new[] { E.ERR_CALCOPTIONS_TOLERANCE, E.ERR_NOERROR, E.ERR_CALCOPTIONS_TOLERANCE },
                new[] { o.CheckBalanceMin(19.9), o.CheckBalanceMin(100), o.CheckBalanceMin(100.1) });
            Assert.Equal(new[] { E.ERR_CALCOPTIONS_CHANGE, E.ERR_NOERROR, E.ERR_CALCOPTIONS_MIN, E.ERR_NOERROR, E.ERR_CALCOPTIONS_MAX },
                new[] { o.CheckHoleSizeChange(0.05), o.CheckHoleSizeChange(2), o.CheckMinHoleSize(0.9), o.CheckMaxHoleSize(8), o.CheckMaxHoleSize(8.5) });
            Assert.Equal(new[] { E.ERR_CALCOPTIONS_MINMAX, E.ERR_NOERROR }, new[] { o.CheckMinMaxHoleSize(5, 4), o.CheckMinMaxHoleSize(4, 4) });
            Assert.Equal(new[] { E.ERR_CALCOPTIONS_TEMPERATURE, E.ERR_NOERROR, E.ERR_CALCOPTIONS_TEMPERATURE },
                new[] { o.CheckTemperature(-10.1), o.CheckTemperature(50), o.CheckTemperature(51) });
            Assert.Equal(new[] { E.ERR_CALCOPTIONS_PRESSURE, E.ERR_NOERROR, E.ERR_CALCOPTIONS_TRANSIT, E.ERR_NOERROR },
                new[] { o.CheckPressure(699), o.CheckPressure(1100), o.CheckTransitTime(241), o.CheckTransitTime(10) });

            // US: hole sizes in inches (3/64 to 5/16), temperatures in Fahrenheit (14 to 122).
            Env.Fresh(us: true);
            Assert.Equal(new[] { E.ERR_NOERROR, E.ERR_CALCOPTIONS_CHANGE, E.ERR_CALCOPTIONS_MIN, E.ERR_NOERROR, E.ERR_CALCOPTIONS_MAX },
                new[] { o.CheckHoleSizeChange(0.015), o.CheckHoleSizeChange(0.1), o.CheckMinHoleSize(0.04), o.CheckMinHoleSize(0.3125), o.CheckMaxHoleSize(1) });
            Assert.Equal(new[] { E.ERR_CALCOPTIONS_TEMPERATURE, E.ERR_NOERROR, E.ERR_NOERROR, E.ERR_CALCOPTIONS_TEMPERATURE },
                new[] { o.CheckTemperature(13), o.CheckTemperature(14), o.CheckTemperature(122), o.CheckTemperature(123) });
        }

        [Fact]
        public void ZoomerKeepsATypedCoordinateInsideTheDrawingArea()
        {
            Env.Fresh();
            Coordinate c = new Coordinate(12.4, 0.6, -37.5);
            Assert.Equal(E.ERR_NOERROR, Zoomer.Singleton.IsCoordinateValid(ref c));
            Assert.Equal((12.4, 0.6, -37.5), (c.X, c.Y, c.Z));
            c = new Coordinate(0, Zoomer.Singleton.Area + 0.1, 0);
            Assert.Equal(E.ERR_CADOBJECT_BADCOORDINATE, Zoomer.Singleton.IsCoordinateValid(ref c));
        }
    }
}
