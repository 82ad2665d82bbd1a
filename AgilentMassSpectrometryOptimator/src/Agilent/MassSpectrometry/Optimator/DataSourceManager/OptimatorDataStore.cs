/*
 * Keeps the project database as a folder of XML files, one per table, each written as a DataSet
 * together with its schema. BuildSchema fills the static column and key maps once; CreateTable,
 * GetKeyColumns and EnsureDatabase all read those maps. DatabasePath resolves the folder, which
 * defaults to a place beside the program, and setting it creates any missing files. LoadTable
 * makes sure the files exist, reads one file and copies its rows into a fresh table of the current
 * schema. WriteTable replaces a file through a temporary file. GetRowKey joins chosen column
 * values into one culture-invariant string for matching rows. The path and all file reads and
 * writes share one lock.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;

using Agilent.MassSpectrometry.Optimator.DataAccessManager;

namespace Agilent.MassSpectrometry.Optimator.DataSourceManager
{
    /// <summary>
    /// The project database: a folder holding one DataSet XML file (schema included) per table of
    /// OptimatorGlobals. The folder is process-wide, because the data classes create new managers
    /// without setting it.
    /// </summary>
    internal static class OptimatorDataStore
    {
        #region Constants

        /// <summary>
        /// Name of the DataSet that wraps each table in its file. Both reading and writing use it.
        /// </summary>
        private const string DATASET_NAME = "OptimizerDatabase";
        private const string FILE_EXTENSION = ".xml";
        /// <summary>
        /// Polarity text stored in the default Adduct rows of a new database.
        /// </summary>
        private const string ADDUCT_POLARITY_POSITIVE = "Positive";
        private const string ADDUCT_POLARITY_NEGATIVE = "Negative";

        #endregion

        #region Members

        /// <summary>
        /// Guards the folder path and every file read and write. The lock is re-entrant, so
        /// EnsureDatabase can read DatabasePath and call WriteTable while already holding it.
        /// </summary>
        private static readonly object s_lock = new object();
        /// <summary>
        /// Null or empty means the default folder, which is resolved on first read.
        /// </summary>
        private static string s_databasePath;
        /// <summary>
        /// Maps each table name to its ordered column names and types. It stays null until
        /// BuildSchema runs.
        /// </summary>
        private static Dictionary<string, KeyValuePair<string, Type>[]> s_schema;
        /// <summary>
        /// Maps each table name to its key columns. Tables without an entry have no key.
        /// </summary>
        private static Dictionary<string, string[]> s_keys;

        #endregion

        #region Schema

        /// <summary>
        /// Column name and type pair.
        /// </summary>
        private static KeyValuePair<string, Type> Col(string name, Type type)
        {
            return new KeyValuePair<string, Type>(name, type);
        }

        /// <summary>
        /// Tables, columns and keys. Project values are text, as the project code compares them as
        /// text ("True", "5"); masses, energies and abundances are numbers.
        /// </summary>
        private static void BuildSchema()
        {
            // s_schema doubles as the "already built" flag, so every call after the first returns
            // here.
            if (s_schema != null)
            {
                return;
            }
            // Short aliases that keep the column lists readable.
            Type s = typeof(string);
            Type d = typeof(double);
            Dictionary<string, KeyValuePair<string, Type>[]> schema = new Dictionary<string, KeyValuePair<string, Type>[]>();
            Dictionary<string, string[]> keys = new Dictionary<string, string[]>();

            // Every project column is stored as text.
            List<KeyValuePair<string, Type>> project = new List<KeyValuePair<string, Type>>();
            foreach (string column in new string[] {
                OptimatorGlobals.PROJ_PROJNAME_COL, OptimatorGlobals.PROJ_PROJTYPE_COL,
                OptimatorGlobals.PROJ_FRAGFROM_COL, OptimatorGlobals.PROJ_FRAGTO_COL, OptimatorGlobals.PROJ_FRAGSTEP_COL,
                OptimatorGlobals.PROJ_FRAGFINESTEP_COL, OptimatorGlobals.PROJ_FRAGFINESTEP_CHECKED_COL,
                OptimatorGlobals.PROJ_FIXEDFRAGMENTOR_COL, OptimatorGlobals.PROJ_FIXEDFRAGMENTOR_CHECKED_COL,
                OptimatorGlobals.PROJ_FIXEDFRAGMENTOR_OVERWRITE_CHECKED_COL,
                OptimatorGlobals.PROJ_CEFROM_COL, OptimatorGlobals.PROJ_CETO_COL, OptimatorGlobals.PROJ_CESTEP_COL,
                OptimatorGlobals.PROJ_CEFINESTEP_COL, OptimatorGlobals.PROJ_CEFINESTEP_CHECKED_COL,
                OptimatorGlobals.PROJ_CEFROMULA_CHECKED_COL, OptimatorGlobals.PROJ_CEFROMULA_OVERWRITE_CHECKED_COL,
                OptimatorGlobals.PROJ_CESLOPE_COL, OptimatorGlobals.PROJ_CEINTERCEPT_COL,
                OptimatorGlobals.PROJ_OPTDWELLTIME_COL, OptimatorGlobals.PROJ_PEAKWIDTH_COL, OptimatorGlobals.PROJ_MINDATAPOINTS,
                OptimatorGlobals.PROJ_CYCLETIME_COL, OptimatorGlobals.PROJ_MAXDWELLTIME_COL,
                OptimatorGlobals.PROJ_COMPOUNDLIST_COL, OptimatorGlobals.PROJ_COMPOUNDLIST_SELECTED_COL,
                OptimatorGlobals.PROJ_CHARGESTATE_COL, OptimatorGlobals.PROJ_SELECTEDCHARGESTATE_COL,
                OptimatorGlobals.PROJ_ADDUCTLIST_COL, OptimatorGlobals.PROJ_EXCLUSTIONLIST_COL,
                OptimatorGlobals.PROJ_DATEOPTIMIZED_COL, OptimatorGlobals.PROJ_INSTRUMENTID_COL, OptimatorGlobals.PROJ_METHODLIST_COL,
                OptimatorGlobals.PROJ_DATAFILEPATH_COL, OptimatorGlobals.PROJ_OUTPUTPATH_COL,
                OptimatorGlobals.PROJ_MINLOWMASS_COL, OptimatorGlobals.PROJ_MINLOWMASSPERCENT_COL,
                OptimatorGlobals.PROJ_IGNOREADDUCTPRIORITY_COL, OptimatorGlobals.PROJ_SAMPLE_INTRODUCTION_METHOD_COL,
                OptimatorGlobals.PROJ_MULTICOMPOUNDRUN_COL, OptimatorGlobals.PROJ_RUNMRMOPTION_COL,
                OptimatorGlobals.PROJ_LOWMASSCUTOFF_CHECKED_COL, OptimatorGlobals.PROJ_INSTRUMENT_STANDBY_COL,
                OptimatorGlobals.PROJ_TRANS_TOBE_STORED, OptimatorGlobals.PROJ_TRANS_FOR_METHODCREATION,
                OptimatorGlobals.PROJ_FIXEDCELLACCELV_COL })
            {
                project.Add(Col(column, s));
            }
            schema[OptimatorGlobals.TABLE_PROJECT] = project.ToArray();
            // One project row per project name.
            keys[OptimatorGlobals.TABLE_PROJECT] = new string[] { OptimatorGlobals.PROJ_PROJNAME_COL };

            // Nominal mass and molecular weight are numbers; the rest of the compound is text.
            schema[OptimatorGlobals.TABLE_COMPOUND] = new KeyValuePair<string, Type>[] {
                Col(OptimatorGlobals.COMP_COMPID_COL, s), Col(OptimatorGlobals.COMP_COMPNAME_COL, s),
                Col(OptimatorGlobals.COMP_FORMULA_COL, s), Col(OptimatorGlobals.COMP_NOMINALMASS_COL, d),
                Col(OptimatorGlobals.COMP_GROUPNAME_COL, s), Col(OptimatorGlobals.COMP_MOLECULARWEIGHT_COL, d),
                Col(OptimatorGlobals.COMP_CASNUMBER_COL, s), Col(OptimatorGlobals.COMP_CHEMICALCLASS_COL, s),
                Col(OptimatorGlobals.COMP_SYNONYM_COL, s), Col(OptimatorGlobals.COMP_USERDEFINEDLIST_COL, s),
                Col(OptimatorGlobals.COMP_COMMENTS_COL, s), Col(OptimatorGlobals.COMP_TRADENAME_COL, s),
                Col(OptimatorGlobals.COMP_OTHERNAMES_COL, s), Col(OptimatorGlobals.COMP_REFERENCE_COL, s),
                Col(OptimatorGlobals.COMP_CHEMSPIDER_COL, s), Col(OptimatorGlobals.COMP_IUPACNAME_COL, s),
                Col(OptimatorGlobals.COMP_AGILENTID_COL, s) };
            keys[OptimatorGlobals.TABLE_COMPOUND] = new string[] { OptimatorGlobals.COMP_COMPID_COL };

            // Links compounds to projects. The two-column key allows one entry per compound per
            // project, and the same compound can appear in several projects.
            schema[OptimatorGlobals.TABLE_PROJECTCOMPOUND] = new KeyValuePair<string, Type>[] {
                Col(OptimatorGlobals.PROJCOMP_PROJNAME_COL, s), Col(OptimatorGlobals.PROJCOMP_COMPID_COL, s),
                Col(OptimatorGlobals.PROJCOMP_VIALNUM_COL, s) };
            keys[OptimatorGlobals.TABLE_PROJECTCOMPOUND] = new string[] { OptimatorGlobals.PROJCOMP_PROJNAME_COL, OptimatorGlobals.PROJCOMP_COMPID_COL };

            // One result per compound and method. The flag id is an int and the optimization date
            // a DateTime, so these values are read back typed.
            schema[OptimatorGlobals.TABLE_COMPOUNDRESULT] = new KeyValuePair<string, Type>[] {
                Col(OptimatorGlobals.COMPRESULT_COMPID_COL, s), Col(OptimatorGlobals.COMPRESULT_METHODID_COL, s),
                Col(OptimatorGlobals.COMPRESULT_FLAGGED_COL, s), Col(OptimatorGlobals.COMPRESULT_FLAGID_COL, typeof(int)),
                Col(OptimatorGlobals.COMPRESULT_DATEOPTIMIZED_COL, typeof(DateTime)),
                Col(OptimatorGlobals.COMPRESULT_INSTRUMENTID_COL, s), Col(OptimatorGlobals.COMPRESULT_INSTRUMENTMODEL_COL, s),
                Col(OptimatorGlobals.COMPRESULT_RETTIME_COL, d), Col(OptimatorGlobals.COMPRESULT_RTWINDOW_COL, d),
                Col(OptimatorGlobals.COMPRESULT_AMOUNT_COL, d), Col(OptimatorGlobals.COMPRESULT_REGMETHOD_COL, s) };
            keys[OptimatorGlobals.TABLE_COMPOUNDRESULT] = new string[] { OptimatorGlobals.COMPRESULT_COMPID_COL, OptimatorGlobals.COMPRESULT_METHODID_COL };

            schema[OptimatorGlobals.TABLE_MSRESULTS] = new KeyValuePair<string, Type>[] {
                Col(OptimatorGlobals.MSRESULT_COMPID_COL, s), Col(OptimatorGlobals.MSRESULT_METHODID_COL, s),
                Col(OptimatorGlobals.MSRESULT_PRECURSORION_COL, d), Col(OptimatorGlobals.MSRESULT_FRAGMENTOR_COL, d),
                Col(OptimatorGlobals.MSRESULT_ABUNDANCE_COL, d), Col(OptimatorGlobals.MSRESULT_PRECIONCHARGE_COL, s),
                Col(OptimatorGlobals.MSRESULT_IONSPECIES_COL, s) };
            // The precursor ion is part of the key, so a compound and method can hold one row per
            // precursor.
            keys[OptimatorGlobals.TABLE_MSRESULTS] = new string[] { OptimatorGlobals.MSRESULT_COMPID_COL, OptimatorGlobals.MSRESULT_METHODID_COL, OptimatorGlobals.MSRESULT_PRECURSORION_COL };

            schema[OptimatorGlobals.TABLE_MSMSRESULTS] = new KeyValuePair<string, Type>[] {
                Col(OptimatorGlobals.MSMSRESULT_COMPID_COL, s), Col(OptimatorGlobals.MSMSRESULT_METHODID_COL, s),
                Col(OptimatorGlobals.MSMSRESULT_PRECURSORION_COL, d), Col(OptimatorGlobals.MSMSRESULT_PRODUCTION_COL, d),
                Col(OptimatorGlobals.MSMSRESULT_CE_COL, d), Col(OptimatorGlobals.MSMSRESULT_ABUNDANCE_COL, d),
                Col(OptimatorGlobals.MSMSRESULT_CELLACCELV_COL, d), Col(OptimatorGlobals.MSMSRESULT_ISPRIMARYMRM_COL, s),
                Col(OptimatorGlobals.MSMSRESULT_ISTRIGGERMRM_COL, s), Col(OptimatorGlobals.MSMSRESULT_PRIMARYMRMTHRESH_COL, d),
                Col(OptimatorGlobals.MSMSRESULT_TRIGGERENTRANCEDELAYTIME_COL, d), Col(OptimatorGlobals.MSMSRESULT_TRIGGERDELAYTIME_COL, d),
                Col(OptimatorGlobals.MSMSRESULT_TRIGGERWINDOW_COL, d), Col(OptimatorGlobals.MSMSRESULT_TRIGGERMRMTHRESHOLD_COL, d),
                Col(OptimatorGlobals.MSMSRESULT_CELLACCEVOL_COL, d), Col(OptimatorGlobals.MSMSRESULT_RESPONSEFACTOR_COL, d),
                Col(OptimatorGlobals.MSMSRESULT_PRODIONCHARGE_COL, s), Col(OptimatorGlobals.MSMSRESULT_PRODIONNAME_COL, s),
                Col(OptimatorGlobals.MSMSRESULT_AAN_TERM_COL, s), Col(OptimatorGlobals.MSMSRESULT_AAC_TERM_COL, s),
                Col(OptimatorGlobals.MSMSRESULT_AAC_PRODUCTFORMULA_COL, s) };
            // The product ion is added to the precursor key, giving one row per precursor and
            // product pair.
            keys[OptimatorGlobals.TABLE_MSMSRESULTS] = new string[] { OptimatorGlobals.MSMSRESULT_COMPID_COL, OptimatorGlobals.MSMSRESULT_METHODID_COL, OptimatorGlobals.MSMSRESULT_PRECURSORION_COL, OptimatorGlobals.MSMSRESULT_PRODUCTION_COL };

            // The ramps are append-only and have no key; a row is found by all of its values.
            schema[OptimatorGlobals.TABLE_MSFRAGMENTOR] = new KeyValuePair<string, Type>[] {
                Col(OptimatorGlobals.MSFRAGMENTOR_COMPID_COL, s), Col(OptimatorGlobals.MSFRAGMENTOR_METHODID_COL, s),
                Col(OptimatorGlobals.MSFRAGMENTOR_PRECURSORION_COL, d), Col(OptimatorGlobals.MSFRAGMENTOR_FRAGMENTOR_COL, d),
                Col(OptimatorGlobals.MSFRAGMENTOR_ABUNDANCE_COL, d) };
            schema[OptimatorGlobals.TABLE_MSMSCOLLISIONENERGY] = new KeyValuePair<string, Type>[] {
                Col(OptimatorGlobals.MSMSCOLLISIONENERGY_COMPID_COL, s), Col(OptimatorGlobals.MSMSCOLLISIONENERGY_METHODID_COL, s),
                Col(OptimatorGlobals.MSMSCOLLISIONENERGY_PRECURSORION_COL, d), Col(OptimatorGlobals.MSMSCOLLISIONENERGY_PRODUCTION_COL, d),
                Col(OptimatorGlobals.MSMSCOLLISIONENERGY_CE_COL, d), Col(OptimatorGlobals.MSMSCOLLISIONENERGY_ABUNDANCE_COL, d) };

            schema[OptimatorGlobals.TABLE_EXCLUSION] = new KeyValuePair<string, Type>[] {
                Col(OptimatorGlobals.EXCLUSION_ID_COL, s), Col(OptimatorGlobals.EXCLUSION_NAME_COL, s),
                Col(OptimatorGlobals.EXCLUSION_FORMULA_COL, s), Col(OptimatorGlobals.EXCLUSION_MASS_COL, s),
                Col(OptimatorGlobals.EXCLUSION_THRESABUNDANCE, s), Col(OptimatorGlobals.EXCLUSION_TYPE, s) };
            keys[OptimatorGlobals.TABLE_EXCLUSION] = new string[] { OptimatorGlobals.EXCLUSION_ID_COL };

            // SystemDefault is a bool that marks the adducts added when the file is created.
            schema[OptimatorGlobals.TABLE_ADDUCTS] = new KeyValuePair<string, Type>[] {
                Col(OptimatorGlobals.ADDUCT_ID_COL, s), Col(OptimatorGlobals.ADDUCT_NAME_COL, s),
                Col(OptimatorGlobals.ADDUCT_MASS_COL, d), Col(OptimatorGlobals.ADDUCT_POLARITY_COL, s),
                Col(OptimatorGlobals.ADDUCT_SYSTEMDEFAULT, typeof(bool)) };
            keys[OptimatorGlobals.TABLE_ADDUCTS] = new string[] { OptimatorGlobals.ADDUCT_ID_COL };

            // The method rows carry the project they belong to (MultipleMethodInfo writes it).
            schema[OptimatorGlobals.TABLE_METHOD] = new KeyValuePair<string, Type>[] {
                Col(OptimatorGlobals.METHOD_METHODID_COL, s), Col(OptimatorGlobals.METHOD_METHODNAME_COL, s),
                Col(OptimatorGlobals.METHOD_POLARITY_COL, s), Col(OptimatorGlobals.METHOD_IONSOURCE_COL, s),
                Col(OptimatorGlobals.METHOD_IONMODE_COL, s), Col(OptimatorGlobals.METHOD_COMMENT_COL, s),
                Col(OptimatorGlobals.PROJ_PROJNAME_COL, s),
                Col(OptimatorGlobals.METHOD_FRAGFROM_COL, d), Col(OptimatorGlobals.METHOD_FRAGTO_COL, d),
                Col(OptimatorGlobals.METHOD_FRAGSTEP_COL, d), Col(OptimatorGlobals.METHOD_CEFROM_COL, d),
                Col(OptimatorGlobals.METHOD_CETO_COL, d), Col(OptimatorGlobals.METHOD_CESTEP_COL, d) };
            keys[OptimatorGlobals.TABLE_METHOD] = new string[] { OptimatorGlobals.METHOD_METHODID_COL };

            // s_keys is assigned before s_schema, because s_schema is the flag tested at the top.
            // Once it is set, s_keys is set as well.
            s_keys = keys;
            s_schema = schema;
        }

        /// <summary>
        /// The key columns of a table; null when a row is found by all of its values.
        /// </summary>
        public static string[] GetKeyColumns(string tableName)
        {
            // Builds the maps on first use, so this can be called before any table is read.
            BuildSchema();
            string[] keys;
            // Tables defined without keys, such as the fragmentor ramp table, return null. Callers
            // then match rows on all their values.
            return s_keys.TryGetValue(tableName, out keys) ? keys : null;
        }

        /// <summary>
        /// An empty table with the columns of the named table.
        /// </summary>
        public static DataTable CreateTable(string tableName)
        {
            BuildSchema();
            DataTable table = new DataTable(tableName);
            // Invariant locale keeps the table's string comparisons and conversions independent of
            // the machine's culture.
            table.Locale = CultureInfo.InvariantCulture;
            // An unknown table name makes the dictionary indexer throw KeyNotFoundException.
            foreach (KeyValuePair<string, Type> column in s_schema[tableName])
            {
                // Columns are added in schema order.
                table.Columns.Add(column.Key, column.Value);
            }
            return table;
        }

        #endregion

        #region Database folder

        /// <summary>
        /// The database folder, by default Databases\Optimizer beside the program. Setting it
        /// creates the folder with its table files when they are missing.
        /// </summary>
        public static string DatabasePath
        {
            get
            {
                lock (s_lock)
                {
                    // An empty string also falls back to the default folder.
                    if (string.IsNullOrEmpty(s_databasePath))
                    {
                        s_databasePath = Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Databases"), "Optimizer");
                    }
                    return s_databasePath;
                }
            }
            set
            {
                lock (s_lock)
                {
                    // The path is stored under the lock. EnsureDatabase then takes the lock
                    // itself, so the new folder is filled in before the setter returns.
                    s_databasePath = value;
                }
                EnsureDatabase();
            }
        }

        /// <summary>
        /// Creates the folder and every missing table file; a new Adduct file gets the system
        /// default adducts.
        /// </summary>
        public static void EnsureDatabase()
        {
            BuildSchema();
            lock (s_lock)
            {
                // CreateDirectory does nothing when the folder already exists.
                Directory.CreateDirectory(DatabasePath);
                foreach (string tableName in s_schema.Keys)
                {
                    // Existing files are never rewritten. An Adduct file that is already there
                    // therefore never gets the defaults added a second time.
                    if (!File.Exists(GetFilePath(tableName)))
                    {
                        DataTable table = CreateTable(tableName);
                        if (tableName == OptimatorGlobals.TABLE_ADDUCTS)
                        {
                            AddSystemDefaultAdducts(table);
                        }
                        // Called while the lock is held; WriteTable re-enters the same lock.
                        WriteTable(table);
                    }
                }
            }
        }

        /// <summary>
        /// The common adducts, which cannot be deleted: protonated, sodium, ammonium and potassium
        /// adducts for positive ions, deprotonated and formate adducts for negative ions. The mass
        /// is the signed mass of the added or removed part.
        /// </summary>
        private static void AddSystemDefaultAdducts(DataTable table)
        {
            AddAdduct(table, "+H", 1.007825, ADDUCT_POLARITY_POSITIVE);
            AddAdduct(table, "+Na", 22.989770, ADDUCT_POLARITY_POSITIVE);
            AddAdduct(table, "+NH4", 18.034374, ADDUCT_POLARITY_POSITIVE);
            AddAdduct(table, "+K", 38.963707, ADDUCT_POLARITY_POSITIVE);
            AddAdduct(table, "-H", -1.007825, ADDUCT_POLARITY_NEGATIVE);
            AddAdduct(table, "+HCOO", 44.997654, ADDUCT_POLARITY_NEGATIVE);
        }

        /// <summary>
        /// Adds one system default adduct row.
        /// </summary>
        private static void AddAdduct(DataTable table, string name, double mass, string polarity)
        {
            DataRow row = table.NewRow();
            // Each new database gets fresh ids for its default adducts.
            row[OptimatorGlobals.ADDUCT_ID_COL] = Guid.NewGuid().ToString();
            row[OptimatorGlobals.ADDUCT_NAME_COL] = name;
            row[OptimatorGlobals.ADDUCT_MASS_COL] = mass;
            row[OptimatorGlobals.ADDUCT_POLARITY_COL] = polarity;
            row[OptimatorGlobals.ADDUCT_SYSTEMDEFAULT] = true;
            table.Rows.Add(row);
        }

        /// <summary>
        /// The file of a table.
        /// </summary>
        private static string GetFilePath(string tableName)
        {
            // The file path is the folder joined with the table name plus ".xml".
            return Path.Combine(DatabasePath, tableName + FILE_EXTENSION);
        }

        #endregion

        #region Read and write

        /// <summary>
        /// Reads every row of a table from its file. Columns missing from an older file are added.
        /// </summary>
        public static DataTable LoadTable(string tableName)
        {
            // Runs first so that a missing file is created empty instead of making ReadXml fail.
            EnsureDatabase();
            lock (s_lock)
            {
                DataSet dataSet = new DataSet(DATASET_NAME);
                dataSet.Locale = CultureInfo.InvariantCulture;
                // ReadSchema applies the schema stored in the file, so values come back with their
                // stored types.
                dataSet.ReadXml(GetFilePath(tableName), XmlReadMode.ReadSchema);
                // Rows are copied into a table built from the current schema rather than returning
                // the file's table. This way columns added since the file was written exist, and
                // their values are null.
                DataTable table = CreateTable(tableName);
                // When the file holds no table of that name, the result is an empty table.
                if (dataSet.Tables.Contains(tableName))
                {
                    // Suspends notifications, index upkeep and constraints while the rows are
                    // copied; EndLoadData turns them back on.
                    table.BeginLoadData();
                    foreach (DataRow fileRow in dataSet.Tables[tableName].Rows)
                    {
                        DataRow row = table.NewRow();
                        foreach (DataColumn column in dataSet.Tables[tableName].Columns)
                        {
                            // File columns that are no longer in the schema are dropped.
                            if (table.Columns.Contains(column.ColumnName))
                            {
                                row[column.ColumnName] = fileRow[column];
                            }
                        }
                        table.Rows.Add(row);
                    }
                    table.EndLoadData();
                }
                // Marks every row Unchanged, so later edits are the only changes the caller sees
                // and saves.
                table.AcceptChanges();
                return table;
            }
        }

        /// <summary>
        /// Writes the current rows of a table to its file, schema included.
        /// </summary>
        public static void WriteTable(DataTable table)
        {
            lock (s_lock)
            {
                DataSet dataSet = new DataSet(DATASET_NAME);
                dataSet.Locale = CultureInfo.InvariantCulture;
                // Writes a copy, so the caller's table keeps its row states and its own DataSet,
                // if it has one. On the copy, AcceptChanges drops rows marked Deleted and makes
                // the rest Unchanged.
                DataTable copy = table.Copy();
                copy.AcceptChanges();
                dataSet.Tables.Add(copy);
                string filePath = GetFilePath(table.TableName);
                string tempPath = filePath + ".tmp";
                // The whole file is written beside the old one first. If this fails, the old file
                // is still intact.
                dataSet.WriteXml(tempPath, XmlWriteMode.WriteSchema);
                // File.Move does not overwrite an existing target, so the old file is deleted
                // first.
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
                File.Move(tempPath, filePath);
            }
        }

        #endregion

        #region Row keys

        /// <summary>
        /// The text of the given columns of a row in one version, used to find the row again.
        /// </summary>
        public static string GetRowKey(DataRow row, IList<string> columns, DataRowVersion version)
        {
            // Example: columns A and B holding "x" and 2.5 give "x" US 2.5 US, where US is the
            // unit separator appended after each value.
            StringBuilder key = new StringBuilder();
            foreach (string column in columns)
            {
                // Reading a version the row does not have, such as Original for an added row,
                // throws VersionNotFoundException.
                object value = row[column, version];
                if (value == null || value == DBNull.Value)
                {
                    // A NUL character stands for null, so a null value and an empty string give
                    // different keys.
                    key.Append('\u0000');
                }
                else if (value is double)
                {
                    // Round-trip format, so two doubles that differ only in their last bits still
                    // give different keys.
                    key.Append(((double)value).ToString("R", CultureInfo.InvariantCulture));
                }
                else if (value is IFormattable)
                {
                    // Formats ints, dates and other formattable values the same way on every
                    // machine.
                    key.Append(((IFormattable)value).ToString(null, CultureInfo.InvariantCulture));
                }
                else
                {
                    key.Append(value.ToString());
                }
                // The separator after each value keeps column boundaries distinct. For example,
                // "ab" followed by "c" cannot match "a" followed by "bc".
                key.Append('\u001f');
            }
            return key.ToString();
        }

        #endregion
    }
}
