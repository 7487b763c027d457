using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using Xunit;

namespace AyudaDelta.Tests.Entidades
{
    /// <summary>
    /// Reglas de los identificadores que implementan las entidades: IPF del trabajador (NIF, NIE y
    /// pasaporte), dígito de control del NAF, CCC de la empresa y dígito de control del CIF.
    /// </summary>
    public class IdentificadoresTests
    {
        #region IPF

        /// <summary>
        /// Como en el editor del parte: se elige el tipo (1 NIF, 2 pasaporte, 6 NIE) y se escribe la
        /// clave; la entidad la normaliza, calcula o corrige la letra y se marca válida o no.
        /// </summary>
        [Theory]
        [InlineData(1, "12345678", "12345678Z", true)]   // NIF sin letra: se calcula
        [InlineData(1, "12345678A", "12345678Z", true)]  // NIF con letra errónea: se sustituye
        [InlineData(6, "X1234567", "X1234567L", true)]   // NIE X sin letra
        [InlineData(6, "1234567L", "X1234567L", true)]   // NIE sin prefijo: se toma como X
        [InlineData(6, "Y1234567", "Y1234567X", true)]   // NIE Y: cuenta como un 1 inicial
        [InlineData(6, "x1234567l", "X1234567L", true)]  // NIE con el prefijo en minúscula
        [InlineData(2, "AB123", "00000AB123", true)]     // pasaporte: relleno a 10 por la izquierda
        [InlineData(1, "ABC", "ABC", false)]             // NIF sin dígitos: incorrecto
        public void IPF_NormalizaYValidaSegunTipo(int tipo, string clave, string claveEsperada, bool valido)
        {
            var ipf = new IPF();
            ipf.TipoIPF = tipo;
            ipf.ClaveIPF = clave;

            Assert.Equal(claveEsperada, ipf.ClaveIPF);
            Assert.Equal(valido ? EstadoValidacion.Valido : EstadoValidacion.Invalido, ipf.IPFValido);
            Assert.Equal(valido ? string.Empty : "El IPF es un dato incorrecto", ipf["ClaveIPF"]);
        }

        /// <summary>
        /// Un NIE X de 8 cifras, que la validación admite, se descompone en su letra, número y letra.
        /// </summary>
        [Fact]
        public void FormatearIPF_NIEDeOchoCifras()
        {
            Assert.Equal(new[] { "X", "12345678", "L" }, IPF.FormatearIPF(6, "X12345678L"));
        }

        #endregion

        #region NAF

        [Theory]
        [InlineData("280123456700", 42)]   // secuencia de 7 cifras: (28·10^7 + S) mod 97
        [InlineData("281234567800", 40)]   // secuencia de 8 cifras: (28·10^8 + S) mod 97
        public void NAF_DigitoControlCalculado(string naf, int digitoEsperado)
        {
            Assert.Equal(digitoEsperado, new NAFSS(naf).DigitoControlCalculado());
        }

        /// <summary>
        /// El trabajador corrige al leerlo el dígito de control de su NAF y avisa del cambio con el
        /// nombre de la propiedad, para que la pantalla enlazada a Naff.DigitoControl se refresque.
        /// </summary>
        [Fact]
        public void NAF_TrabajadorCorrigeDigitoControlYAvisa()
        {
            var naf = new NAFSS("280123456799");
            var trabajador = new Trabajador { Naff = naf };
            string avisada = null;
            naf.PropertyChanged += (s, e) => avisada = e.PropertyName;

            Assert.Equal(42, trabajador.Naff.DigitoControl);
            Assert.Equal("DigitoControl", avisada);
            Assert.Equal("28/01234567/42", trabajador.Naff.ToString());
        }

        #endregion

        #region CCC

        [Theory]
        [InlineData("28123456742", true)]    // secuencia sin cero inicial: 9 primeras cifras mod 97
        [InlineData("28123456743", false)]   // dígito de control erróneo
        [InlineData("28012345652", true)]    // secuencia con cero inicial: (PP·10^6 + 6 últimas) mod 97
        [InlineData("00000000000", false)]   // provincia 0
        [InlineData("2812345674", false)]    // longitud distinta de 11
        public void CCC_ValidarCCCAyudaDelta(string ccc, bool valido)
        {
            Assert.Equal(valido, CCC.ValidarCCCAyudaDelta(ccc));
        }

        #endregion

        #region CIF

        /// <summary>
        /// CalcularDC no rechaza: calcula y escribe el dígito de control según la letra inicial
        /// (sin letra NIF, X/Y/Z NIE, otra letra CIF).
        /// </summary>
        [Theory]
        [InlineData(null, "12345678", true, 'Z', "12345678-Z")]      // NIF: letra mod 23
        [InlineData('X', "1234567", true, 'L', "X-1234567-L")]       // NIE
        [InlineData('Z', "1234567", true, 'R', "Z-1234567-R")]       // NIE Z: cuenta como un 2 inicial
        [InlineData('A', "58818501", true, null, "A-58818501")]      // CIF con dígito numérico correcto al final
        [InlineData('P', "2800000", true, 'H', "P-2800000-H")]       // CIF con dígito de control letra
        [InlineData('A', "58818509", false, null, "A-58818509")]     // dígito numérico erróneo y 8 cifras
        [InlineData('K', "1234567", false, null, "K-01234567")]      // K, L y M no se admiten
        public void CIF_CalcularDC(char? letra, string numero, bool resultado, char? digitoEsperado, string texto)
        {
            var cif = new CIF { Letra = letra, Numero = numero };

            Assert.Equal(resultado, cif.CalcularDC());
            Assert.Equal(digitoEsperado, cif.DigitoControl);
            Assert.Equal(texto, cif.ToString());
        }

        #endregion
    }
}
