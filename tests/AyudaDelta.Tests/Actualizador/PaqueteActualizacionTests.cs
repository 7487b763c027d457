/*
 * Builds update packages inside the App folder and runs UpdaterRunner.Update on them, checking
 * where each part ends up. The first test writes an OPC package with an assembly, a document
 * template, a schema script, an ini script, a .dat file and a plain .sql. It checks the files
 * placed, the rows loaded and that both the package and its extraction folder are gone afterwards.
 * The second test writes a plain zip, which has no content-types part, and expects Update to
 * return false and install nothing.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.IO.Packaging;
using System.Data.SqlServerCe;
using System.Text;
using Fenlaro.Comun.Delta.UpdaterConsole;
using Xunit;

namespace AyudaDelta.Tests.Actualizador
{
    /// <summary>
    /// Instalación de un paquete de actualización por el UpdaterConsole: desempaquetado, componentes y datos
    /// </summary>
    public class PaqueteActualizacionTests
    {
        #region Pruebas

        [Fact]
        public void Update_PaqueteOpc_InstalaComponentesYDatos()
        {
            using (CarpetaPruebas carpeta = new CarpetaPruebas())
            {
                // Destination folder for the .docx template must exist beforehand.
                Directory.CreateDirectory(Path.Combine(carpeta.Aplicacion, "Resources", "Documentos"));
                // The database starts empty; table Prueba only exists once Pruebaini.sql has run.
                new SqlCeEngine(string.Format(CarpetaPruebas.CONNSTRING, carpeta.Datos)).CreateDatabase();
                string paquete = Path.Combine(carpeta.Aplicacion, "AyudaDelta_2.0.zip");
                using (Package zip = Package.Open(paquete, FileMode.Create))
                {
                    AnadirParte(zip, "Nuevo.dll", "ensamblado");
                    AnadirParte(zip, "ConBaja.docx", "plantilla");
                    // Its name ends in SchemaScript.sql, so it is left in the parent folder rather
                    // than run; running it here would add column Nueva during this update.
                    AnadirParte(zip, "01_ParteSchemaScript.sql", "ALTER TABLE Prueba ADD COLUMN Nueva TEXT;");
                    AnadirParte(zip, "Pruebaini.sql", "CREATE TABLE Prueba (Codigo TEXT);");
                    // Added after the ini script; together with the 'B' row from Datos.sql it must
                    // give the count of 2 asserted below, which needs Prueba to exist first.
                    AnadirParte(zip, "Datos.dat", "I|Prueba|'A'");
                    AnadirParte(zip, "Datos.sql", "INSERT INTO Prueba VALUES ('B');");
                }

                // Update returns true only when the whole package installs.
                Assert.True(new UpdaterRunner("App").Update(new string[0], paquete, carpeta.Aplicacion, CarpetaPruebas.CONNSTRING));

                Assert.True(File.Exists(Path.Combine(carpeta.Aplicacion, "Nuevo.dll")));
                Assert.True(File.Exists(Path.Combine(carpeta.Aplicacion, "Resources", "Documentos", "ConBaja.docx")));
                // Los scripts de estructura quedan en la carpeta padre para UpgradeData, sin ejecutarse
                Assert.True(File.Exists(Path.Combine(carpeta.Raiz, "01_ParteSchemaScript.sql")));
                // ini.sql antes que .dat y que el resto de .sql
                Assert.Equal(2, carpeta.Consultar("SELECT COUNT(*) FROM Prueba"));
                // Once installed, the package file is deleted.
                Assert.False(File.Exists(paquete));
                // The folder named after the package without its extension is removed too.
                Assert.False(Directory.Exists(Path.Combine(carpeta.Aplicacion, "AyudaDelta_2.0")));
            }
        }

        [Fact]
        public void Update_ZipSinTiposDeContenido_NoInstalaNada()
        {
            using (CarpetaPruebas carpeta = new CarpetaPruebas())
            {
                new SqlCeEngine(string.Format(CarpetaPruebas.CONNSTRING, carpeta.Datos)).CreateDatabase();
                string paquete = Path.Combine(carpeta.Aplicacion, "AyudaDelta_2.0.zip");
                using (ZipArchive zip = ZipFile.Open(paquete, ZipArchiveMode.Create))
                {
                    // A ZipArchive entry carries no content type, unlike the parts written by
                    // AnadirParte.
                    using (StreamWriter escritor = new StreamWriter(zip.CreateEntry("Nuevo.dll").Open()))
                    {
                        escritor.Write("ensamblado");
                    }
                }

                Assert.False(new UpdaterRunner("App").Update(new string[0], paquete, carpeta.Aplicacion, CarpetaPruebas.CONNSTRING));

                // A package that is rejected leaves not even the assembly in place.
                Assert.False(File.Exists(Path.Combine(carpeta.Aplicacion, "Nuevo.dll")));
            }
        }

        #endregion

        #region Métodos privados

        /// <summary>
        /// Parte plana del paquete con el tipo de contenido que el UpdaterConsole extrae
        /// </summary>
        private static void AnadirParte(Package zip, string nombre, string contenido)
        {
            // Every part goes at the package root under its file name with content type
            // "application/zip", the type the updater extracts whatever the real file kind.
            PackagePart parte = zip.CreatePart(new Uri("/" + nombre, UriKind.Relative), "application/zip");
            byte[] datos = Encoding.UTF8.GetBytes(contenido);
            // The part stream is disposed before the package so its bytes are written when the
            // package closes.
            using (Stream stream = parte.GetStream())
            {
                stream.Write(datos, 0, datos.Length);
            }
        }

        #endregion
    }
}
