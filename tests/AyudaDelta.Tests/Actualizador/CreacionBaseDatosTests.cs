using System.IO;
using Fenlaro.Comun.Delta.UpdaterConsole;
using Xunit;

namespace AyudaDelta.Tests.Actualizador
{
    /// <summary>
    /// Creación de la base de datos del UpdaterConsole (-ub:true) a partir de una carpeta Data
    /// </summary>
    public class CreacionBaseDatosTests
    {
        #region Pruebas

        [Fact]
        public void CreateDB_ConLaCarpetaDataDeLaAplicacion_CreaEsquemaYDatosIniciales()
        {
            using (CarpetaPruebas carpeta = new CarpetaPruebas())
            {
                int codigos = 0;
                foreach (string fichero in Directory.GetFiles(CarpetaPruebas.CarpetaDatosAplicacion(), "*.sql"))
                {
                    File.Copy(fichero, Path.Combine(carpeta.Datos, Path.GetFileName(fichero)));
                    codigos += File.ReadAllText(fichero).Split("INSERT INTO CODIGODESCRIPCION").Length - 1;
                }

                Assert.True(new UpdaterRunner("App").CreateDB(new string[0], carpeta.Datos, CarpetaPruebas.CONNSTRING));

                // Los datos iniciales solo se cargan si el esquema se ha creado antes; todas las listas de códigos
                Assert.Equal(1, carpeta.Consultar("SELECT COUNT(*) FROM Seguridad WHERE usuario = 'DEFAULT'"));
                Assert.Equal(1, carpeta.Consultar("SELECT COUNT(*) FROM Parametros"));
                Assert.Equal(codigos, carpeta.Consultar("SELECT COUNT(*) FROM CODIGODESCRIPCION"));
            }
        }

        [Fact]
        public void CreateDB_FicheroConError_SeRegistraYNoGrabaNinguno()
        {
            using (CarpetaPruebas carpeta = new CarpetaPruebas())
            {
                File.WriteAllText(Path.Combine(carpeta.Datos, "01_Esquema.sql"), "CREATE TABLE Prueba (Codigo TEXT);\n");
                // El texto del error contiene llaves: el registro del error no debe cambiar el resultado
                File.WriteAllText(Path.Combine(carpeta.Datos, "02_Erroneo.sql"), "INSERT INTO Prueba VALUES {'A'};\n");
                File.WriteAllText(Path.Combine(carpeta.Datos, "03_Datos.sql"), "INSERT INTO Prueba VALUES ('B');\n");

                Assert.False(new UpdaterRunner("App").CreateDB(new string[0], carpeta.Datos, CarpetaPruebas.CONNSTRING));

                // Todo se deshace en la misma transacción: ni el esquema ni los demás ficheros quedan grabados
                Assert.Equal(0, carpeta.Consultar("SELECT COUNT(*) FROM sqlite_master WHERE name = 'Prueba'"));
            }
        }

        [Fact]
        public void CreateDB_BaseDeDatosYaExistente_DevuelveFalseSinTocarla()
        {
            using (CarpetaPruebas carpeta = new CarpetaPruebas())
            {
                File.WriteAllText(Path.Combine(carpeta.Datos, "01_Esquema.sql"), "CREATE TABLE Prueba (Codigo TEXT);\n");
                Assert.True(new UpdaterRunner("App").CreateDB(new string[0], carpeta.Datos, CarpetaPruebas.CONNSTRING));
                File.WriteAllText(Path.Combine(carpeta.Datos, "02_Datos.sql"), "INSERT INTO Prueba VALUES ('B');\n");

                Assert.False(new UpdaterRunner("App").CreateDB(new string[0], carpeta.Datos, CarpetaPruebas.CONNSTRING));

                Assert.Equal(0, carpeta.Consultar("SELECT COUNT(*) FROM Prueba"));
            }
        }

        #endregion
    }
}
