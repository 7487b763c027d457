/*
 * Applies an update package to an installed application and creates or compacts its SQL Server
 * Compact database. Update unpacks the package into a folder named after it without its extension,
 * copies binaries and documents into the install folder, replays the package's SQL, .dat and .csv
 * files against the database in its Data folder inside one transaction, compacts that database,
 * and finally deletes both the package and the extracted folder. CreateDB builds a new database
 * and loads schema, seed data and a user row in one transaction. Every connection string passed in
 * is a format string whose {0} receives a database folder.
 */
using Fenlaro.Comun.Delta.UpdaterConsole.Logging;
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlServerCe;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Security.Principal;
using System.Text;

namespace Fenlaro.Comun.Delta.UpdaterConsole
{
    public sealed class UpdaterRunner
    {
        #region Const members 

        private const string DEFAULT_MODULE_NAME = "Default";

        private const int DEFAULT_SLEEPING_TIME = 1000;

        private const int DEFAULT_TIMEOUT_TIME = 30000;

        #endregion

        #region Private fields

        private string processName;

        private int timeoutMilliseconds;

        private int sleepingMilliseconds;

        private int maxRetries;

        #endregion

        #region Constructors

        public UpdaterRunner(string processName, int timeoutMilliseconds, int sleepingMilliseconds, int maxRetries = 0)
        {
            this.processName = processName;
            this.timeoutMilliseconds = timeoutMilliseconds;
            this.sleepingMilliseconds = sleepingMilliseconds;
            this.maxRetries = maxRetries;
        }

        /// <summary>
        /// Defaults: 30000 ms timeout, 1000 ms sleeping interval and no retries.
        /// </summary>
        public UpdaterRunner(string processName):this(processName, DEFAULT_TIMEOUT_TIME, DEFAULT_SLEEPING_TIME, 0)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns true only when unpacking and all three steps succeed; any exception, including
        /// those UpdateData and CompactBD rethrow, is logged here and turns the result into false.
        /// </summary>
        public bool Update(string[] updaterArgs,string pathToWork, string pathToCopy, string connstring) 
        {
            bool actualizado = true;
            // The extracted folder sits beside the package, e.g. "C:\w\v2.zip" gives "C:\w\v2";
            // UpdateComponents and UpdateData derive the same folder from pathToWork.
            var pathUnZippedFile = pathToWork.Replace(Path.GetExtension(pathToWork), string.Empty);
            try
            {
                Descomprimir(pathToWork, pathUnZippedFile);
                // Only checks that at least one file exists anywhere below the folder; Count
                // forces a full walk of the tree.
                var files = Directory.EnumerateFiles(pathUnZippedFile, "*.*", SearchOption.AllDirectories);
                if (files == null || files.Count() == 0)
                {
                    throw new Exception("No se ha descomprimido correctamente el fichero de la versión");
                }

                // Each step's result is combined with the ones before, so a failure in any step
                // reaches the caller. UpdateComponents reports failure by returning
                // false rather than throwing, so the flow carries on after it.
                actualizado = UpdateComponents(updaterArgs, pathToWork, pathToCopy);
                actualizado &= UpdateData(updaterArgs, pathToWork, pathToCopy, connstring);
                // Compacts the same database UpdateData just wrote to, pathToCopy\Data.
                actualizado &= CompactBD(updaterArgs, pathToCopy + "\\Data", connstring);
            }
            catch (Exception exc)
            {
                // When the exception wraps another, the inner one is logged instead of the outer
                // one.
                var message = string.Format("ERROR: {0}", exc.InnerException ?? exc);
                Console.WriteLine(message);
                Logger.WriteError(updaterArgs, message);
                actualizado = false;
            }
            finally
            {
                // Runs on success and on failure, so the package is always consumed and the
                // extracted tree is removed with whatever files the steps left in it.
                File.Delete(pathToWork);
                Directory.Delete(pathUnZippedFile, true);
            }

            return actualizado;
        }

        /// <summary>
        /// pathToWork serves both as the folder the database is created in, through connstring, and
        /// as the root searched recursively for the files to load.
        /// </summary>
        public bool CreateDB(string[] updaterArgs, string pathToWork, string connstring) 
        {
            bool actualizado = true;
            SqlCeTransaction transaction = null;
            SqlCeConnection connection = null;

            try
            {

                // Se crea la base de datos y se cargan todos los ficheros iniciales de datos para la creación de la base de datos            
                if (CreateBDFile(pathToWork, connstring))
                {
                    // The same formatted string used to create the file is used to open it, so the
                    // connection reaches the new database.
                    connection = new SqlCeConnection(string.Format(connstring, pathToWork));
                    connection.Open();
                    transaction = connection.BeginTransaction(IsolationLevel.ReadCommitted);

                    // Everything runs in one transaction in this order: SQL files sorted by name (the
                    // schema first, then the seed files), then CSV loads, then .dat statements, then
                    // the user row. The commit happens only if
                    // nothing escapes, and the per-file helpers log their errors and rethrow them.
                    var sqlFiles = Directory.EnumerateFiles(pathToWork + Path.DirectorySeparatorChar, "*.*", SearchOption.AllDirectories)
                                        .Where(f => f.EndsWith(".sql")).OrderBy(f => f, StringComparer.Ordinal);
                    foreach (var sqlFile in sqlFiles)
                    {
                        ProcessSqlFile(updaterArgs, sqlFile, connection, transaction);
                    }

                    // Unlike the SQL files, CSV and .dat files run in enumeration order, without
                    // sorting.
                    var csvFiles = Directory.EnumerateFiles(pathToWork + Path.DirectorySeparatorChar, "*.*", SearchOption.AllDirectories)
                                        .Where(f => f.EndsWith(".csv"));
                    foreach (var csvFile in csvFiles)
                    {
                        ProcessCsvFile(updaterArgs, csvFile, connection, transaction);
                    }

                    var datFiles = Directory.EnumerateFiles(pathToWork + Path.DirectorySeparatorChar, "*.*", SearchOption.AllDirectories)
                                     .Where(f => f.EndsWith(".dat"));
                    foreach (var datFile in datFiles)
                    {
                        ProcessDatFile(updaterArgs, datFile, connection, transaction);
                    }

                    // Errors here are logged and not rethrown, so a failed user insert does not
                    // stop the commit.
                    InsertUsuarioConectado(updaterArgs, connection, transaction);

                    transaction.Commit();
                }
            }
            catch (Exception exc)
            {
                // Rolling back undoes every statement of the load, but the database file made by
                // CreateBDFile stays on disk.
                if (transaction != null)
                {
                    transaction.Rollback();
                }

                var message = string.Format("ERROR: {0}", exc.InnerException ?? exc);
                Console.WriteLine(message);
                Logger.WriteError(updaterArgs, message);
                actualizado = false;
            }
            finally
            {
                if (connection != null)
                {
                    connection.Close();
                }
            }

            return actualizado;
        }

        /// <summary>
        /// On failure it logs and rethrows, so callers get the exception rather than a false
        /// result; Update's catch logs it again.
        /// </summary>
        public bool CompactBD(string[] updaterArgs, string pathToWork, string connstring)
        {
            bool resultado = true;
            try
            {
                
                // pathToWork fills {0} in connstring, and the same resulting string is used both
                // to open the engine and as Compact's argument.
                using (SqlCeEngine engine = new SqlCeEngine(string.Format(connstring, pathToWork)))
                {                    
                    engine.Compact(string.Format(connstring, pathToWork));
                }
            }
            catch (Exception exc)
            {
                var message = string.Format("ERROR: {0}", exc.InnerException ?? exc);
                Console.WriteLine(message);
                Logger.WriteError(updaterArgs, message);
                resultado = false;
                throw exc;
            }

            return resultado;
        }

        #endregion
        #region Private Methods

        /// <summary>
        /// Flattens the package: each .dll, .exe or .config anywhere in the extracted tree is
        /// copied, overwriting, to the root of pathToCopy under its own file name, so two files
        /// with the same name in different subfolders end with whichever was copied last. .docx
        /// files go to pathToCopy\Resources\Documentos. Each file is deleted after copying, so
        /// later steps never see it. Errors are logged and reported as false rather than thrown;
        /// files already copied stay in place.
        /// </summary>
        private bool UpdateComponents(string[] updaterArgs, string pathToWork, string pathToCopy)
        {
            bool actualizado = true;
            try
            {
                var pathArchivoDescomprimido = pathToWork.Replace(Path.GetExtension(pathToWork), string.Empty);
                var filesdll = Directory.EnumerateFiles(pathArchivoDescomprimido, "*.*", SearchOption.AllDirectories)
                                      .Where(f => f.EndsWith(".dll") || f.EndsWith(".exe") || f.EndsWith(".config"));
                foreach (var file in filesdll) 
                {
                    File.Copy(file, Path.Combine(pathToCopy, Path.GetFileName(file)), true);
                    File.Delete(file);
                }
                var docs = Directory.EnumerateFiles(pathArchivoDescomprimido, "*.*", SearchOption.AllDirectories)
                                      .Where(f => f.EndsWith(".docx"));
                foreach (var file in docs)
                {
                    File.Copy(file, Path.Combine(pathToCopy, "Resources", "Documentos", Path.GetFileName(file)), true);
                    File.Delete(file);
                }
            }
            catch (Exception exc)
            {
                var message = string.Format("ERROR: {0}", exc.InnerException ?? exc);
                Console.WriteLine(message);
                Logger.WriteError(updaterArgs, message);
                actualizado = false;
            }

            return actualizado;
        }

        /// <summary>
        /// Runs all package scripts against the installed database in one transaction; each file is
        /// deleted right after it is processed, and any error rolls back the transaction and is
        /// rethrown to Update.
        /// </summary>
        private bool UpdateData(string[] updaterArgs, string pathToWork, string pathToCopy, string connstring)
        {
            bool actualizado = true;
            SqlCeTransaction transaction = null;
            SqlCeConnection connection = null;

            try
            {
                // The installed database lives in pathToCopy\Data; {0} in connstring receives that
                // folder.
                connection = new SqlCeConnection(string.Format(connstring, pathToCopy + "\\Data"));
                connection.Open();
                transaction = connection.BeginTransaction(IsolationLevel.ReadCommitted);

                var pathArchivoDescomprimido = pathToWork.Replace(Path.GetExtension(pathToWork), string.Empty);
                
                //Se copian los ficheros de configuración para la creación de las tablas
                var sqlSchemaFiles = Directory.EnumerateFiles(pathArchivoDescomprimido, "*.*", SearchOption.AllDirectories)
                                      .Where(f => f.EndsWith("SchemaScript.sql"));
                foreach (var sqlSchemaFile in sqlSchemaFiles)
                {
                    // Schema scripts are copied to the parent folder of pathToCopy; the overwrite
                    // flag is true exactly when a copy already exists there. Deleting the source
                    // keeps the later "*.sql" pass from executing them, since they also end in
                    // ".sql".
                    File.Copy(sqlSchemaFile, Path.Combine(Path.GetDirectoryName(pathToCopy), Path.GetFileName(sqlSchemaFile)), File.Exists(Path.Combine(Path.GetDirectoryName(pathToCopy), Path.GetFileName(sqlSchemaFile))));
                    File.Delete(sqlSchemaFile);
                }

                /*
                 * Orden de procesamiento de los cambios en los ficheros
                 * 1. Se procesan los ficheros de inicialización (ini.sql)
                 * 2. Procesar los ficheros de sentencias de datos (.dat)
                 * 3. Procesar los ficheros de carga de datos (.csv)
                 * 4. Procesar el resto de ficheros sql
                 */
                var initFiles = Directory.EnumerateFiles(pathArchivoDescomprimido, "*.*", SearchOption.AllDirectories)
                                      .Where(f => f.EndsWith("ini.sql"));
                // ini.sql files also match the final ".sql" filter, so deleting each one after
                // running it is what stops it from running twice.
                foreach (var initFile in initFiles)
                {
                    ProcessSqlFile(updaterArgs, initFile, connection, transaction);
                    File.Delete(initFile);
                }

                var datFiles = Directory.EnumerateFiles(pathArchivoDescomprimido, "*.*", SearchOption.AllDirectories)
                                      .Where(f => f.EndsWith(".dat"));
                foreach (var datFile in datFiles)
                {
                    ProcessDatFile(updaterArgs, datFile, connection, transaction);
                    File.Delete(datFile);
                }

                var csvFiles = Directory.EnumerateFiles(pathArchivoDescomprimido, "*.*", SearchOption.AllDirectories)
                                      .Where(f => f.EndsWith(".csv"));
                foreach (var csvFile in csvFiles)
                {
                    ProcessCsvFile(updaterArgs, csvFile, connection, transaction);
                    File.Delete(csvFile);
                }

                // Only .sql files not removed by the earlier passes remain here, and they run in
                // enumeration order.
                var sqlFiles = Directory.EnumerateFiles(pathArchivoDescomprimido, "*.*", SearchOption.AllDirectories)
                                      .Where(f => f.EndsWith(".sql"));
                foreach (var sqlFile in sqlFiles)
                {
                    ProcessSqlFile(updaterArgs, sqlFile, connection, transaction);
                    File.Delete(sqlFile);
                }

                transaction.Commit();
            }
            catch (Exception exc)
            {
                if (transaction != null)
                {
                    transaction.Rollback();
                }

                var message = string.Format("ERROR: {0}", exc.InnerException ?? exc);
                Console.WriteLine(message);
                Logger.WriteError(updaterArgs, message);
                actualizado = false;
                // Rethrown so Update's catch also marks the whole update as failed.
                throw exc;
            }
            finally
            {
                if (connection != null)
                {
                    connection.Close();
                }
            }

            return actualizado;
        }

        /// <summary>
        /// Descomprime un fichero zip.
        /// El fichero acaba en una ruta que es un nombre de fichero y extensión '.zip'
        /// </summary>
        /// <param name="ficheroZip">Contiene la ruta donde se encuentra el fichero a descomprimir y el piopio fichero</param>
        /// <param name="rutaArchivoDescomprimido">Contiene la ruta donde se descomprimir el fichero</param>
        private static void Descomprimir(string ficheroZip, string rutaArchivoDescomprimido)
        {
            // Se borra el directorio destino            
            if (Directory.Exists(rutaArchivoDescomprimido))
            {
                Directory.Delete(rutaArchivoDescomprimido);
            }
            // Se crea el directorio destino 
            Directory.CreateDirectory(rutaArchivoDescomprimido);

            // The zip is opened as a read-only System.IO.Packaging package; only parts whose
            // declared content type is "application/zip" are extracted, and parts with any other
            // type are ignored.
            using (Package zipPackage = Package.Open(ficheroZip, FileMode.Open, FileAccess.Read))
            {
                // Leemos los distintos ficheros que hay dentro del zip
                foreach (PackagePart part in zipPackage.GetParts().Where(s => s.ContentType == "application/zip"))
                {
                    // Package metadata parts, the content types list and relationship parts, are
                    // never written to disk.
                    if (!part.Uri.ToString().Contains("[Content_Types]") && !part.Uri.ToString().Contains("_rels"))
                    {
                        // Extracción del fichero contenido en el zip
                        var rutaDestino = Path.GetFullPath(rutaArchivoDescomprimido + part.Uri.ToString());
                        // The part Uri starts with "/", e.g. "/data/x.sql" under "C:\w\v2"
                        // resolves to "C:\w\v2\data\x.sql". The base gets exactly one trailing
                        // separator, so a sibling such as "C:\w\v2b" does not pass the prefix
                        // check.
                        var rutaBase = Path.GetFullPath(rutaArchivoDescomprimido).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                        // A single entry resolving outside the folder aborts the whole extraction;
                        // parts already written stay on disk.
                        if (!rutaDestino.StartsWith(rutaBase, StringComparison.OrdinalIgnoreCase))
                        {
                            throw new IOException(string.Format("La entrada '{0}' del paquete queda fuera del directorio de destino", part.Uri));
                        }

                        // Subfolders from the entry path are created first, since FileStream does
                        // not create directories.
                        Directory.CreateDirectory(Path.GetDirectoryName(rutaDestino));
                        Stream source = part.GetStream();
                        FileStream target = new FileStream(
                            rutaDestino,
                            FileMode.Create,
                            FileAccess.Write);

                        CopyStream(source, target);
                        source.Close();
                        target.Close();
                    }
                }
            }
        }
        /// <summary>
        /// Copies in 4096-byte chunks until Read returns 0; neither stream is closed here, which
        /// the caller does.
        /// </summary>
        private static void CopyStream(Stream source, Stream target)
        {
            // Function to extract the file from the zip
            const int bufSize = 0x1000;
            byte[] buf = new byte[bufSize];
            int bytesRead = 0;
            while ((bytesRead = source.Read(buf, 0, bufSize)) > 0)
            {
                target.Write(buf, 0, bytesRead);
            }
        }

        /// <summary>
        /// Reads the whole file and runs each ';'-separated piece as its own command inside the
        /// caller's transaction. Errors are logged and rethrown so the caller rolls back, which
        /// means the caller logs them a second time.
        /// </summary>
        private static void ProcessSqlFile(string[] updaterArgs, string sqlFile, SqlCeConnection connection, SqlCeTransaction transaction) 
        {
            try
            {
                // Ejecución de los scripts sql
                // si es init sql puede contener varios scripts
                StreamReader stream = new StreamReader(sqlFile);
                string sql = stream.ReadToEnd();
                stream.Close();

                // Statements are split on every ';', including any inside string literals. A
                // trailing ';' leaves an empty or whitespace-only piece, which is skipped.
                foreach (var scriptCode in sql.Split(';'))
                {
                    if (string.IsNullOrWhiteSpace(scriptCode))
                    {
                        continue;
                    }
                    var command = new SqlCeCommand(scriptCode, connection, transaction);
                    command.ExecuteNonQuery();
                }
            }
            catch (Exception exc)
            {
                var message = string.Format("ERROR: {0}", exc.InnerException ?? exc); 
                Console.WriteLine(message);
                Logger.WriteError(updaterArgs, message);
                throw;
            }
        }

        /// <summary>
        /// Loads one CSV into the table named after the file without its extension, opened by
        /// TableDirect. Rows map by position onto the first eight columns: 0 and 3 as text, 1 with
        /// single quotes removed and trimmed, 2 with single quotes doubled, 4 and 6 parsed as
        /// dates, 5 as a date only when not empty, and 7 as text. A CSV with fewer than eight
        /// columns throws on the first row; dates are parsed with the current culture.
        /// </summary>
        private static void ProcessCsvFile(string[] updaterArgs, string csvFile, SqlCeConnection connection, SqlCeTransaction transaction) 
        {
            try
            {
                // Construcción del fichero Schema.ini con metainformación
                FileInfo file = new FileInfo(csvFile);
                // ConstructSchema reads the CSV once to learn its headers and writes Schema.ini;
                // LoadCSV then reads it again under those settings, so each file is read twice.
                ConstructSchema(file);

                // Carga del fichero schema.ini, carga de datos en el datatable y volcado a la bbdd
                DataTable data = LoadCSV(file);
                var cmd = new SqlCeCommand(Path.GetFileNameWithoutExtension(file.Name), connection, transaction);
                cmd.CommandType = CommandType.TableDirect;
                // Recordset a tabla
                var resultSet = cmd.ExecuteResultSet(ResultSetOptions.Updatable | ResultSetOptions.Scrollable);
                // Se recorren todos los campos del datatable y se insertan en la bbdd
                resultSet.Read();
                foreach (System.Data.DataRow row in data.Rows)
                {
                    var rec = resultSet.CreateRecord();
                    rec.SetString(0, row[0].ToString());
                    rec.SetString(1, row[1].ToString().Replace("'", "").Trim());
                    rec.SetString(2, row[2].ToString().Replace("'","''"));
                    rec.SetString(3, row[3].ToString());
                    rec.SetDateTime(4, DateTime.Parse(row[4].ToString()));
                    if (!string.IsNullOrEmpty(row[5].ToString()))
                    {
                        rec.SetDateTime(5, DateTime.Parse(row[5].ToString()));
                    }
                    rec.SetDateTime(6, DateTime.Parse(row[6].ToString()));
                    rec.SetString(7, row[7].ToString());

                    // KeepCurrentPosition inserts each record without moving the result set's
                    // cursor.
                    resultSet.Insert(rec, DbInsertOptions.KeepCurrentPosition);
                }
                resultSet.Close();
            }
            catch (Exception exc)
            {
                var message = string.Format("ERROR: {0}", exc.InnerException ?? exc);
                Console.WriteLine(message);
                Logger.WriteError(updaterArgs, message);
                throw;
            }
        }

        /// <summary>
        /// Each line is split on '|' and its first field picks the statement: "I|T|1,'a'" gives
        /// "INSERT INTO T VALUES (1,'a')", "U|T|x=1|id=2" gives "UPDATE T SET x=1 WHERE id=2", and
        /// "D|T|id=2" gives "DELETE FROM T WHERE id=2". An empty condition field drops the WHERE
        /// clause, so the statement affects every row. Field text is inserted verbatim into the
        /// SQL.
        /// </summary>
        private static void ProcessDatFile(string[] updaterArgs, string datFile, SqlCeConnection connection, SqlCeTransaction transaction) 
        {
            try
            {
                // Carga del fichero dat y ejecución de las sentencias del mismo
                string sqlInsert = "INSERT INTO {0} VALUES ({1})";
                string sqlUpdate = "UPDATE {0} SET {1} {2}";
                string sqlDelete = "DELETE FROM {0} {1}";
                string sqlWhere = "WHERE {0}";
                string sqlStrWhere = string.Empty;

                using (var stream = new StreamReader(datFile))
                {
                    string str = string.Empty;

                    // Se lee la información del fichero fila a fila                                    
                    while (!string.IsNullOrEmpty(str = stream.ReadLine()))
                    {
                        var datFileCol = str.Split('|');
                        var statement = string.Empty;
                        if (datFileCol[0].Equals("I"))
                        {
                            statement = string.Format(sqlInsert, datFileCol[1], datFileCol[2]);
                        }
                        else if (datFileCol[0].Equals("U"))
                        {
                            // The WHERE text is rebuilt for each U or D line, so a condition never
                            // carries over from an earlier line.
                            sqlStrWhere = !string.IsNullOrEmpty(datFileCol[3]) ? string.Format(sqlWhere, datFileCol[3]) : string.Empty;
                            statement = string.Format(sqlUpdate, datFileCol[1], datFileCol[2], sqlStrWhere);
                        }
                        else if (datFileCol[0].Equals("D"))
                        {
                            sqlStrWhere = !string.IsNullOrEmpty(datFileCol[2]) ? string.Format(sqlWhere, datFileCol[2]) : string.Empty;
                            statement = string.Format(sqlDelete, datFileCol[1], sqlStrWhere);
                        }

                        var command = new SqlCeCommand(statement, connection, transaction);
                        command.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception exc)
            {
                var message = string.Format("ERROR: {0}", exc.InnerException ?? exc);
                Console.WriteLine(message);
                Logger.WriteError(updaterArgs, message);
                throw;
            }
        }

        private void InsertUsuarioConectado(string[] updaterArgs, SqlCeConnection connection, SqlCeTransaction transaction)
        {
            try
            {
                // Insert inicial con el nombre de usuario
                string sqlInsert = "INSERT INTO Seguridad VALUES ({1})";
                string nombreUsuario = string.IsNullOrEmpty(WindowsIdentity.GetCurrent().Name.Split('\\')[1]) ? WindowsIdentity.GetCurrent().Name : WindowsIdentity.GetCurrent().Name.Split('\\')[1];
                string statement = string.Format(sqlInsert, " Seguridad ", "@usuario, @nombre, 0, 0, 0, 0 ");
                var command = new SqlCeCommand(statement, connection, transaction);
                command.Parameters.AddWithValue("@usuario", nombreUsuario);
                command.Parameters.AddWithValue("@nombre", nombreUsuario);
                command.ExecuteNonQuery();
            }
            catch (Exception exc)
            {
                var message = string.Format("ERROR: {0}", exc.InnerException ?? exc);
                Console.WriteLine(message);
                Logger.WriteError(updaterArgs, message);
            }
        }

        /// <summary>
        /// Creates the empty database file at the location formed from connstring; it returns true
        /// or throws, never false, so CreateDB goes on whenever no exception occurs.
        /// </summary>
        private static bool CreateBDFile(string path, string connstring)
        {
            try
            {
                SqlCeEngine engine = new SqlCeEngine(string.Format(connstring, path));
                engine.CreateDatabase();
                return true;
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        /// <summary>
        /// Creación de fichero para definir la metadata del csv.
        /// </summary>
        /// <param name="theFile"></param>
        private static void ConstructSchema(FileInfo theFile)
        {
            // For "Datos.csv" with headers A and B this writes "[Datos.csv]",
            // "ColNameHeader=True", "Format=Delimited(;)", "col1=A Text", "col2=B Text". Every
            // column is typed as Text.
            var schemaIni = new StringBuilder();
            var schema = LoadCSV(theFile);

            schemaIni.AppendLine("[" + theFile.Name + "]");
            schemaIni.AppendLine("ColNameHeader=True");
            schemaIni.AppendLine("Format=Delimited(;)");
            for (var i = 0; i < schema.Columns.Count; i++) 
            {
                schemaIni.AppendLine("col" + (i + 1).ToString() + "=" + schema.Columns[i].ColumnName + " Text");
            }
            
            // Schema.ini is overwritten on each call, so in a folder with several CSVs it holds
            // only the section of the last file processed.
            var strWriter = new StreamWriter(theFile.DirectoryName + "\\Schema.ini");
            strWriter.WriteLine(schemaIni.ToString());
            strWriter.Close();           
        }

        /// <summary>
        /// Reads the CSV through the Jet 4.0 OLE DB text driver: the file's folder is the data
        /// source, the file name is the table, and the first row holds the headers.
        /// </summary>
        private static DataTable LoadCSV(FileInfo theFile)
        {
            string strSQL = "Select * FROM [" + theFile.Name + "];";
            string connStr = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + theFile.DirectoryName + ";Extended Properties=\"text;HDR=YES;\"";
            var dt = new DataTable();

            using (var conn = new OleDbConnection(connStr))
            {
                using (var cmd = new OleDbCommand(strSQL, conn))
                {
                    using (var da = new OleDbDataAdapter(cmd))
                    {
                        da.Fill(dt);
                    }
                }
            }

            return dt;
        }

        #endregion
    }
}
