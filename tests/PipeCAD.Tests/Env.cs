using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using PipeCAD.Languages;
using PipeCAD.Misc;
using Xunit;

namespace PipeCAD.Tests
{
    /// <summary>
    /// The program keeps its settings in two files at fixed places (XmlReader): PipeCAD.xml beside the
    /// program and PipeCAD_Data.xml in the common application data folder. The tests share them, so they
    /// run one at a time, and the settings file is left as it was before.
    /// </summary>
    [CollectionDefinition("PipeCAD")]
    public class PipeCADCollection : ICollectionFixture<Env>
    {
    }

    public class Env : IDisposable
    {
        public static readonly string ConfigFile = AppDomain.CurrentDomain.BaseDirectory + "/PipeCAD.xml";
        public static readonly string DataFile = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/PipeCAD/PipeCAD_Data.xml";
        private readonly string _savedData = File.Exists(DataFile) ? File.ReadAllText(DataFile) : null;

        public void Dispose()
        {
            if (_savedData != null)
            {
                File.WriteAllText(DataFile, _savedData);
            }
            else
            {
                File.Delete(DataFile);
            }
        }

        /// <summary>
        /// Fresh default settings files, the English tables, and the settings objects the MainWindow
        /// constructor creates. CalcOptions' constructor reads DetectorObject's tables, which hold WPF
        /// types, so the shared calculation options are an instance without its constructor.
        /// </summary>
        public static void Fresh(bool us = false)
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            foreach (string file in new[] { ConfigFile, DataFile }.Where(File.Exists))
            {
                File.Delete(file);
            }
            new XmlReader();
            Translator.Singleton.CurrentLanguage = Translator.Singleton.DictionaryList.First(d => d.IsUSLanguage == us).Language;
            new PipeTypeManager();
            new HoleSizes();
            new ProjProperties();
            Zoomer.Singleton = new Zoomer();
            CalcOptions.Singleton = (CalcOptions)RuntimeHelpers.GetUninitializedObject(typeof(CalcOptions));
        }

        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        /// <summary>Calls a private method (static ones on a Type); ref arguments come back in args.</summary>
        public static object Call(object target, string name, params object[] args)
        {
            Type type = target as Type ?? target.GetType();
            MethodInfo[] named = type.GetMethods(Private).Where(m => m.Name == name).ToArray();
            MethodInfo method = named.Length == 1 ? named[0] : named.Single(m => Takes(m, args));
            return method.Invoke(target is Type ? null : target, args);
        }

        // An overload taking a CadObject can't even list its parameters here: WPF is missing.
        private static bool Takes(MethodInfo method, object[] args)
        {
            try
            {
                return method.GetParameters().Select(p => p.ParameterType).SequenceEqual(args.Select(a => a.GetType()));
            }
            catch (FileNotFoundException)
            {
                return false;
            }
        }

        public static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, Private).SetValue(target, value);
        }

        public static object Get(object target, string field)
        {
            return target.GetType().GetField(field, Private).GetValue(target);
        }
    }
}
