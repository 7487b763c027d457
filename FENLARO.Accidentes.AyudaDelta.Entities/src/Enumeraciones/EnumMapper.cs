/*
 * Translates between short text codes and nullable enum values for the categories of an accident
 * report, such as injury grade, sex, contract type, working hour and report state, and gives a
 * display text for each value. Most categories follow one pattern: public string constants hold
 * the code and its description, a Code method turns a code into the enum, a Decode method turns
 * the enum back into its code, and a DecodeDes method returns the description text. The only state
 * is compile-time constants, so any method can be called at any time and in any order. Unknown or
 * missing input yields null from Code methods and an empty string from Decode methods, never an
 * exception.
 */
namespace FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones
{
    /// <summary>
    /// Stateless holder of constants and static methods; nothing in it needs an instance, and each
    /// method's result depends only on its argument. Across the groups, a Code call on a listed
    /// code and a Decode call on the result return the same code text, so a value survives a round
    /// trip through storage unchanged.
    /// </summary>
    public class EnumMapper
    {
        #region Formato Remesa
        
        /// <summary>
        /// Stored codes for the remittance format; the matching Des constants are only used for
        /// display and are never parsed back by CodeEnumFormatoRemesa. Because these are const
        /// fields, their values are copied into any assembly that references them at compile time,
        /// so changing a code means rebuilding the callers as well.
        /// </summary>
        public const string FormatoRemesaDelta = "1";
        /// <summary>
        /// Display text returned by DecodeEnumFormatoRemesaDes for FormatoRemesa.Delta; it is used
        /// exactly as written and is never turned back into an enum.
        /// </summary>
        public const string FormatoRemesaDeltaDes = "Delt@";  

        public const string FormatoRemesaCAT365 = "2";
        public const string FormatoRemesaCAT365Des = "CAT365";

        /// <summary>
        /// Reads a stored format code into the enum: "1" gives Delta and "2" gives CAT365, while
        /// null, "", or any other text such as "3" or " 1" gives null. Callers must therefore check
        /// for null before using the result.
        /// </summary>
        public static FormatoRemesa? CodeEnumFormatoRemesa(string valor)
        {
            // The IsNullOrEmpty guard keeps null out of the switch and lets the empty string fall
            // through to the null result, the same as an unknown code.
            FormatoRemesa? valorRetorno = null; if (!string.IsNullOrEmpty(valor))
            {
                // A switch on string compares exactly and with case, so surrounding spaces or
                // leading zeros ("01") do not match. Two case labels with the same constant value
                // would not compile, which stops two codes in a group from colliding by accident.
                switch (valor)
                {
                    case EnumMapper.FormatoRemesaDelta: valorRetorno = FormatoRemesa.Delta; break;
                    case EnumMapper.FormatoRemesaCAT365: valorRetorno = FormatoRemesa.CAT365; break;
                }
            }
            // The result stays null when no case matched, so an unrecognised code cannot be told
            // apart from a missing one.
            return valorRetorno;
        }
        /// <summary>
        /// Gives the stored code for a format: Delta gives "1" and CAT365 gives "2". A null
        /// argument gives string.Empty, and an enum value with no case here, for example one made
        /// by casting an integer, also comes back as "" because the switch has no default.
        /// </summary>
        public static string DecodeEnumFormatoRemesa(FormatoRemesa? enumValue)
        {
            string valorRetorno = "";
            // Only a non-null value reaches the switch, and the else branch sets the same empty
            // text as the initial value, so null and unmatched values give the same result.
            if (enumValue != null) {
                switch (enumValue)
                {
                    case FormatoRemesa.Delta: valorRetorno = EnumMapper.FormatoRemesaDelta; break;
                    case FormatoRemesa.CAT365: valorRetorno = EnumMapper.FormatoRemesaCAT365; break;
                }
            }
            else valorRetorno = string.Empty;
            return valorRetorno;
        }
        /// <summary>
        /// Display counterpart of DecodeEnumFormatoRemesa: Delta gives "Delt@" and CAT365 gives
        /// "CAT365". It uses the same null and unmatched handling and returns "" in both cases, so
        /// an empty label means there was no usable value.
        /// </summary>
        public static string DecodeEnumFormatoRemesaDes(FormatoRemesa? enumValue)
        {
            string valorRetorno = "";
            if (enumValue != null)
            {
                switch (enumValue)
                {
                    case FormatoRemesa.Delta: valorRetorno = EnumMapper.FormatoRemesaDeltaDes; break;
                    case FormatoRemesa.CAT365: valorRetorno = EnumMapper.FormatoRemesaCAT365Des; break;
                }
            }
            else valorRetorno = string.Empty;
            return valorRetorno;
        }
        #endregion
        #region GradoLesion
        /// <summary>
        /// Injury grade codes run from "1" to "4" in the order Leve, Grave, MuyGrave,
        /// Fallecimiento; the constants fix that text mapping, whatever numeric values the enum
        /// members may carry.
        /// </summary>
        public const string GradoLesionLeve = "1";
        public const string GradoLesionLeveDes = "Leve";

        public const string GradoLesionGrave = "2";
        public const string GradoLesionGraveDes = "Grave";

        public const string GradoLesionMuyGrave = "3";
        public const string GradoLesionMuyGraveDes = "Muy Grave";

        public const string GradoLesionFallecimiento = "4";
        public const string GradoLesionFallecimientoDes = "Fallecimiento";

        /// <summary>
        /// Maps an injury grade code to its enum, for example "3" gives GradoLesion.MuyGrave. Null,
        /// empty, or codes outside "1" to "4" give null.
        /// </summary>
        public static GradoLesion? CodeEnumGradoLesion(string valor)
        {
            GradoLesion? valorRetorno = null; if (!string.IsNullOrEmpty(valor))
            {
                switch (valor)
                {
                    case GradoLesionLeve: valorRetorno = GradoLesion.Leve; break;
                    case GradoLesionGrave: valorRetorno = GradoLesion.Grave; break;
                    case GradoLesionMuyGrave: valorRetorno = GradoLesion.MuyGrave; break;
                    case GradoLesionFallecimiento: valorRetorno = GradoLesion.Fallecimiento; break;
                }
            }
            return valorRetorno;
        }
        /// <summary>
        /// Reverse of CodeEnumGradoLesion: Fallecimiento gives "4", null gives "", and a value with
        /// no case here also gives "".
        /// </summary>
        public static string DecodeEnumGradoLesion(GradoLesion? enumValue)
        {
            string valorRetorno = "";
            if (enumValue != null)
            {
                switch (enumValue)
                {
                    case GradoLesion.Leve: valorRetorno = GradoLesionLeve; break;
                    case GradoLesion.Grave: valorRetorno = GradoLesionGrave; break;
                    case GradoLesion.MuyGrave: valorRetorno = GradoLesionMuyGrave; break;
                    case GradoLesion.Fallecimiento: valorRetorno = GradoLesionFallecimiento; break;
                }
            }
            else valorRetorno = string.Empty;
            return valorRetorno;
        }
        /// <summary>
        /// Returns the human-readable grade, for example MuyGrave gives "Muy Grave" with its space.
        /// Null or unmatched values give "".
        /// </summary>
        public static string DecodeEnumGradoLesionDes(GradoLesion? enumValue)
        {
            string valorRetorno = "";
            if (enumValue != null)
            {
                switch (enumValue)
                {
                    case GradoLesion.Leve: valorRetorno = GradoLesionLeveDes; break;
                    case GradoLesion.Grave: valorRetorno = GradoLesionGraveDes; break;
                    case GradoLesion.MuyGrave: valorRetorno = GradoLesionMuyGraveDes; break;
                    case GradoLesion.Fallecimiento: valorRetorno = GradoLesionFallecimientoDes; break;
                }
            }
            else valorRetorno = string.Empty;
            return valorRetorno;
        }
        #endregion
        #region TipoAccidente
        /// <summary>
        /// Accident type codes: "1" for an accident and "2" for a relapse. The Des texts include
        /// accented characters, so any display or file output has to keep that encoding.
        /// </summary>
        public const string TipoAccidenteAccidente = "1";
        public const string TipoAccidenteAccidenteDes = "Accidente";
        public const string TipoAccidenteRecaida = "2";
        public const string TipoAccidenteRecaidaDes = "Recaída";


        /// <summary>
        /// Converts "1" to TipoAccidente.Accidente and "2" to TipoAccidente.Recaida. Any other
        /// text, including null and "", returns null.
        /// </summary>
        public static TipoAccidente? CodeEnumTipoAccidente(string valor)
        {
            TipoAccidente? valorRetorno = null; if (!string.IsNullOrEmpty(valor))
            {
                switch (valor)
                {
                    case TipoAccidenteAccidente: valorRetorno = TipoAccidente.Accidente; break;
                    case TipoAccidenteRecaida: valorRetorno = TipoAccidente.Recaida; break;
                }
            }
            return valorRetorno;
        }
        /// <summary>
        /// Produces the stored code for an accident type, giving "" for null or for a value not
        /// covered by the two cases.
        /// </summary>
        public static string DecodeEnumTipoAccidente(TipoAccidente? enumValue)
        {
            string valorRetorno = "";
            if (enumValue != null)
            {
                switch (enumValue)
                {
                    case TipoAccidente.Accidente: valorRetorno = TipoAccidenteAccidente; break;
                    case TipoAccidente.Recaida: valorRetorno = TipoAccidenteRecaida; break;
                }
            }
            else valorRetorno = string.Empty;
            return valorRetorno;
        }
        /// <summary>
        /// Produces the label "Accidente" or "Recaída" for an accident type, or "" when there is
        /// none.
        /// </summary>
        public static string DecodeEnumTipoAccidenteDes(TipoAccidente? enumValue)
        {
            string valorRetorno = "";
            if (enumValue != null)
            {
                switch (enumValue)
                {
                    case TipoAccidente.Accidente: valorRetorno = TipoAccidenteAccidenteDes; break;
                    case TipoAccidente.Recaida: valorRetorno = TipoAccidenteRecaidaDes; break;
                }
            }
            else valorRetorno = string.Empty;
            return valorRetorno;
        }
        #endregion
        #region Trayecto
        /// <summary>
        /// Trayecto has constants only and no methods of its own; these codes are read and written
        /// by the HoraTrabajo methods. There they sit in the same switch as the hour codes "1" to
        /// "24".
        /// </summary>
        public const string TrayectoIda = "0";
        public const string TrayectoIdaDes = "Ida";
        /// <summary>
        /// Because "99" shares a switch with the hour codes, setting it to any of "1" to "24" would
        /// create a duplicate case label in CodeEnumHoraTrabajo and stop the build.
        /// </summary>
        public const string TrayectoVuelta = "99";
        public const string TrayectoVueltaDes = "Vuelta";
        #endregion
        #region Sexo
        /// <summary>
        /// Sex codes are single letters: "M" for Mujer and "H" for Varon. Matching is
        /// case-sensitive, so lowercase "m" is not recognised.
        /// </summary>
        public const string SexoMujer = "M";
        public const string SexoMujerDes = "Mujer";
        public const string SexoVaron = "H";
        public const string SexoVaronDes = "Varón";
        /// <summary>
        /// Converts "M" to Sexo.Mujer and "H" to Sexo.Varon; any other input, including lowercase
        /// letters, null and "", gives null.
        /// </summary>
        public static Sexo? CodeEnumSexo(string valor)
        {
            Sexo? valorRetorno = null; if (!string.IsNullOrEmpty(valor))
            {
                switch (valor)
                {
                    case SexoMujer: valorRetorno = Sexo.Mujer; break;
                    case SexoVaron: valorRetorno = Sexo.Varon; break;
                }
            }
            return valorRetorno;
        }
        /// <summary>
        /// Returns "M" or "H" for the enum, or "" for null or an uncovered value.
        /// </summary>
        public static string DecodeEnumSexo(Sexo? enumValue)
        {
            string valorRetorno = "";
            if (enumValue != null)
            {
                switch (enumValue)
                {
                    case Sexo.Mujer: valorRetorno = SexoMujer;break;
                    case Sexo.Varon: valorRetorno = SexoVaron;break;
                }
            }
            else valorRetorno = string.Empty;
            return valorRetorno;
        }
        /// <summary>
        /// Returns the label "Mujer" or "Varón", or "" when there is no value to show.
        /// </summary>
        public static string DecodeEnumSexoDes(Sexo? enumValue)
        {
            string valorRetorno = "";
            if (enumValue != null)
            {
                switch (enumValue)
                {
                    case Sexo.Mujer: valorRetorno = SexoMujerDes; break;
                    case Sexo.Varon: valorRetorno = SexoVaronDes; break;
                }
            }
            else valorRetorno = string.Empty;
            return valorRetorno;
        }
        #endregion
        #region Contrato
        /// <summary>
        /// Contract codes are the letters "T" (Temporal) and "I" (Indefinido), compared exactly and
        /// with case.
        /// </summary>
        public const string ContratoTemporal = "T";
        public const string ContratoTemporalDes = "Temporal";
        public const string ContratoIndefinido = "I";
        public const string ContratoIndefinidoDes = "Indefinido";
        /// <summary>
        /// Converts "T" or "I" into the Contrato enum; anything else, including "t", gives null.
        /// </summary>
        public static Contrato? CodeEnumContrato(string valor)
        {
            Contrato? valorRetorno = null; if (!string.IsNullOrEmpty(valor))
            {
                switch (valor)
                {
                    case ContratoTemporal: valorRetorno = Contrato.Temporal; break;
                    case ContratoIndefinido: valorRetorno = Contrato.Indefinido; break;
                }
            }
            return valorRetorno;
        }
        /// <summary>
        /// Writes the contract back as "T" or "I", and as "" for null or an unmatched value.
        /// </summary>
        public static string DecodeEnumContrato(Contrato? enumValue)
        {
            string valorRetorno = "";
            if (enumValue != null)
            {
                switch (enumValue)
                {
                    case Contrato.Temporal: valorRetorno = ContratoTemporal; break;
                    case Contrato.Indefinido: valorRetorno= ContratoIndefinido;break;
                }
            }
            else valorRetorno = string.Empty;
            return valorRetorno;
        }
        /// <summary>
        /// Gives the contract label "Temporal" or "Indefinido", or "" when the value is null or not
        /// covered.
        /// </summary>
        public static string DecodeEnumContratoDes(Contrato? enumValue)
        {
            string valorRetorno = "";
            if (enumValue != null)
            {
                switch (enumValue)
                {
                    case Contrato.Temporal: valorRetorno = ContratoTemporalDes; break;
                    case Contrato.Indefinido: valorRetorno = ContratoIndefinidoDes; break;
                }
            }
            else valorRetorno = string.Empty;
            return valorRetorno;
        }
        #endregion
        #region TipoIPF
        /// <summary>
        /// Identity document type codes for TipoIPF are "1", "2" and "6"; they are not consecutive,
        /// so "3" to "5" return null from CodeEnumTipoIPF.
        /// </summary>
        public const string TipoIPFNIF = "1";
        public const string TipoIPFNIFDes = "NIF";
        public const string TipoIPFPAS = "2";
        public const string TipoIPFPASDes = "PAS";
        /// <summary>
        /// "6" is also the value of TipoCIFNIF, where it belongs to a different group. The meaning
        /// of "6" therefore depends on which group's mapper reads it, and callers must choose the
        /// mapper that matches the field being read.
        /// </summary>
        public const string TipoIPFNIE = "6";
        public const string TipoIPFNIEDes = "NIE";
        /// <summary>
        /// Converts "1" to NIF, "2" to PAS and "6" to NIE; any other code, and null or "", gives
        /// null.
        /// </summary>
        public static TipoIPF? CodeEnumTipoIPF(string valor)
        {
            TipoIPF? valorRetorno = null; if (!string.IsNullOrEmpty(valor))
            {
                switch (valor)
                {
                    case TipoIPFNIF: valorRetorno = TipoIPF.NIF; break;
                    case TipoIPFPAS: valorRetorno = TipoIPF.PAS; break;
                    case TipoIPFNIE: valorRetorno = TipoIPF.NIE; break;
                }
            }
            return valorRetorno;
        }
        /// <summary>
        /// Returns "1", "2" or "6" for the document type, and "" for null or an unmatched value.
        /// </summary>
        public static string DecodeEnumTipoIPF(TipoIPF? enumValue)
        {
            string valorRetorno = "";
            if (enumValue != null)
            {
                switch (enumValue)
                {
                    case TipoIPF.NIF: valorRetorno = TipoIPFNIF; break;
                    case TipoIPF.PAS: valorRetorno = TipoIPFPAS; break;
                    case TipoIPF.NIE: valorRetorno = TipoIPFNIE; break;
                }
            }
            else valorRetorno = string.Empty;
            return valorRetorno;
        }
        /// <summary>
        /// Returns the short label for the document type, which is the same word as the enum member
        /// name ("NIF", "PAS", "NIE"), or "" when there is none.
        /// </summary>
        public static string DecodeEnumTipoIPFDes(TipoIPF? enumValue)
        {
            string valorRetorno = "";
            if (enumValue != null)
            {
                switch (enumValue)
                {
                    case TipoIPF.NIF: valorRetorno = TipoIPFNIFDes; break;
                    case TipoIPF.PAS: valorRetorno = TipoIPFPASDes; break;
                    case TipoIPF.NIE: valorRetorno = TipoIPFNIEDes; break;
                }
            }
            else valorRetorno = string.Empty;
            return valorRetorno;
        }
        #endregion
        #region TipoCIF
        /// <summary>
        /// TipoCIF has constants only and no Code or Decode methods, so any conversion to or from
        /// these codes takes place outside this class.
        /// </summary>
        public const string TipoCIFNIE = "3";
        public const string TipoCIFNIEDes = "NIE";
        public const string TipoCIFCIF = "4";
        public const string TipoCIFCIFDes = "CIF";
        /// <summary>
        /// Shares the value "6" with TipoIPFNIE while meaning NIF here; the two groups never meet
        /// in one switch, so the shared value compiles without error.
        /// </summary>
        public const string TipoCIFNIF = "6";
        public const string TipoCIFNIFDes = "NIF";
        
        #endregion
        #region LugarAccidente
        /// <summary>
        /// Accident place codes run from "1" to "4"; only the code is meant to be stored, and the
        /// long sentences below are the display text.
        /// </summary>
        public const string LugarAccidenteCentroTrabajo = "1";
        /// <summary>
        /// Descriptions in this group are full sentences; two of them end in a "(1)" marker that is
        /// part of the returned text.
        /// </summary>
        public const string LugarAccidenteCentroTrabajoDes = "En el centro o lugar de trabajo habitual";
        public const string LugarAccidenteOtroTrabajo = "2";
        public const string LugarAccidenteOtroTrabajoDes = "En otro centro o lugar de trabajo";
        public const string LugarAccidenteDesplazamientoJornada = "3";
        public const string LugarAccidenteDesplazamientoJornadaDes = "En desplazamiento en su jornada laboral (1)";
        public const string LugarAccidenteItinere = "4";
        public const string LugarAccidenteItinereDes = "Al ir o volver del trabajo ('in itinere') (1)";

        /// <summary>
        /// Converts "1" to "4" into a LugarAccidente member, for example "4" gives Itinere. Null,
        /// empty or other codes give null.
        /// </summary>
        public static LugarAccidente? CodeEnumLugarAccidente(string valor)
        {
            LugarAccidente? valorRetorno = null; if (!string.IsNullOrEmpty(valor))
            {
                switch (valor)
                {
                    case LugarAccidenteCentroTrabajo: valorRetorno =LugarAccidente.CentroTrabajo; break;
                    case LugarAccidenteOtroTrabajo: valorRetorno = LugarAccidente.OtroTrabajo; break;
                    case LugarAccidenteDesplazamientoJornada: valorRetorno = LugarAccidente.DesplazamientoJornada; break;
                    case LugarAccidenteItinere: valorRetorno = LugarAccidente.Itinere; break;
                }
            }
            return valorRetorno;
        }

        /// <summary>
        /// Returns the place code "1" to "4", or "" for null or an unmatched value.
        /// </summary>
        public static string DecodeEnumLugarAccidente(LugarAccidente? enumValue)
        {
            string valorRetorno = "";
            if (enumValue != null)
            {
                switch (enumValue)
                {
                    case LugarAccidente.CentroTrabajo: valorRetorno =LugarAccidenteCentroTrabajo; break;
                    case LugarAccidente.OtroTrabajo: valorRetorno = LugarAccidenteOtroTrabajo; break;
                    case LugarAccidente.DesplazamientoJornada: valorRetorno = LugarAccidenteDesplazamientoJornada; break;
                    case LugarAccidente.Itinere: valorRetorno = LugarAccidenteItinere; break;
                }
            }
            else valorRetorno = string.Empty;
            return valorRetorno;
        }

        /// <summary>
        /// Returns the long descriptive sentence for the place, for example Itinere gives the text
        /// that includes 'in itinere'. Null or unmatched values give "".
        /// </summary>
        public static string DecodeEnumLugarAccidenteDes(LugarAccidente? enumValue)
        {
            string valorRetorno = "";
            if (enumValue != null)
            {
                switch (enumValue)
                {
                    case LugarAccidente.CentroTrabajo: valorRetorno=LugarAccidenteCentroTrabajoDes; break;
                    case LugarAccidente.OtroTrabajo: valorRetorno = LugarAccidenteOtroTrabajoDes; break;
                    case LugarAccidente.DesplazamientoJornada: valorRetorno = LugarAccidenteDesplazamientoJornadaDes; break;
                    case LugarAccidente.Itinere: valorRetorno = LugarAccidenteItinereDes; break;
                }
            }
            else valorRetorno = string.Empty;
            return valorRetorno;
        }
        #endregion
        #region TipoAsistencia
        /// <summary>
        /// Medical care type codes: "1" for hospital care and "2" for outpatient care.
        /// </summary>
        public const string TipoAsistenciaHospitalaria = "1";
        public const string TipoAsistenciaHospitalariaDes = "Hospitalaria";
        public const string TipoAsistenciaAmbulatoria = "2";
        public const string TipoAsistenciaAmbulatoriaDes = "Ambulatoria";

        
        /// <summary>
        /// Converts "1" or "2" into TipoAsistencia; any other input gives null.
        /// </summary>
        public static TipoAsistencia? CodeEnumTipoAsistencia(string valor)
        {
            TipoAsistencia? valorRetorno = null; if (!string.IsNullOrEmpty(valor))
            {
                switch (valor)
                {
                    case TipoAsistenciaHospitalaria: valorRetorno = TipoAsistencia.Hospitalaria; break;
                    case TipoAsistenciaAmbulatoria: valorRetorno = TipoAsistencia.Ambulatoria; break;
                }
            }
            return valorRetorno;
        }

        /// <summary>
        /// Writes the care type back as "1" or "2", or as "" when there is no matching value.
        /// </summary>
        public static string DecodeEnumTipoAsistencia(TipoAsistencia? enumValue)
        {
            string valorRetorno = "";
            if (enumValue != null)
            {
                switch (enumValue)
                {
                    case TipoAsistencia.Hospitalaria: valorRetorno =TipoAsistenciaHospitalaria; break;
                    case TipoAsistencia.Ambulatoria: valorRetorno = TipoAsistenciaAmbulatoria; break;
                }
            }
            else valorRetorno = string.Empty;
            return valorRetorno;
        }

        /// <summary>
        /// Returns "Hospitalaria" or "Ambulatoria", or "" for null or an unmatched value.
        /// </summary>
        public static string DecodeEnumTipoAsistenciaDes(TipoAsistencia? enumValue)
        {
            string valorRetorno = "";
            if (enumValue != null)
            {
                switch (enumValue)
                {
                    case TipoAsistencia.Hospitalaria: valorRetorno=TipoAsistenciaHospitalariaDes; break;
                    case TipoAsistencia.Ambulatoria: valorRetorno = TipoAsistenciaAmbulatoriaDes; break;
                }
            }
            else valorRetorno = string.Empty;
            return valorRetorno;
        }
        #endregion
        #region TipoEmpresa
        /// <summary>
        /// Company relation codes run from "1" to "3"; "3" with the label "Otra" is an ordinary
        /// code here, not a fallback for unknown input, since unknown codes still give null.
        /// </summary>
        public const string TipoEmpresaContrataSubContrata = "1";
        public const string TipoEmpresaContrataSubContrataDes = "Contrata o subcontrata";
        public const string TipoEmpresaETT = "2";
        public const string TipoEmpresaETTDes = "Usuario de ETT";
        public const string TipoEmpresaOtra = "3";
        public const string TipoEmpresaOtraDes = "Otra";

        
        /// <summary>
        /// Converts "1", "2" or "3" into TipoEmpresa, for example "2" gives ETT; other input gives
        /// null.
        /// </summary>
        public static TipoEmpresa? CodeEnumTipoEmpresa(string valor)
        {
            TipoEmpresa? valorRetorno = null; if (!string.IsNullOrEmpty(valor))
            {
                switch (valor)
                {
                    case TipoEmpresaContrataSubContrata: valorRetorno =TipoEmpresa.ContrataSubContrata; break;
                    case TipoEmpresaETT: valorRetorno = TipoEmpresa.ETT; break;
                    case TipoEmpresaOtra: valorRetorno = TipoEmpresa.Otra; break;
                }
            }
            return valorRetorno;
        }

        /// <summary>
        /// Returns the company relation code "1" to "3", or "" for null or an uncovered value.
        /// </summary>
        public static string DecodeEnumTipoEmpresa(TipoEmpresa? enumValue)
        {
            string valorRetorno = "";
            if (enumValue != null)
            {
                switch (enumValue)
                {
                    case TipoEmpresa.ContrataSubContrata: valorRetorno = TipoEmpresaContrataSubContrata; break;
                    case TipoEmpresa.ETT: valorRetorno = TipoEmpresaETT; break;
                    case TipoEmpresa.Otra: valorRetorno = TipoEmpresaOtra; break;
                }
            }
            else valorRetorno = string.Empty;
            return valorRetorno;
        }

        /// <summary>
        /// Returns the company relation label, for example ETT gives "Usuario de ETT", or "" when
        /// there is none.
        /// </summary>
        public static string DecodeEnumTipoEmpresaDes(TipoEmpresa? enumValue)
        {
            string valorRetorno = "";
            if (enumValue != null)
            {
                switch (enumValue)
                {
                    case TipoEmpresa.ContrataSubContrata: valorRetorno = TipoEmpresaContrataSubContrataDes; break;
                    case TipoEmpresa.ETT: valorRetorno = TipoEmpresaETTDes; break;
                    case TipoEmpresa.Otra: valorRetorno = TipoEmpresaOtraDes; break;
                }
            }
            else valorRetorno = string.Empty;
            return valorRetorno;
        }
        #endregion
        #region SituacionProfesional
        /// <summary>
        /// Professional situation codes run from "1" to "4": private employee, public employee,
        /// self-employed with employees, and self-employed without employees.
        /// </summary>
        public const string SituacionProfesionalAsalariadoPrivado = "1";
        public const string SituacionProfesionalAsalariadoPrivadoDes = "Asalariado Sector Privado";
        public const string SituacionProfesionalAsalariadoPublico = "2";
        public const string SituacionProfesionalAsalariadoPublicoDes = "Asalariado Sector Público";
        public const string SituacionProfesionalAutonomoConAsalariado = "3";
        public const string SituacionProfesionalAutonomoConAsalariadoDes = "Autónomo Con Asalariados";
        public const string SituacionProfesionalAutonomoSinAsalariado = "4";
        public const string SituacionProfesionalAutonomoSinAsalariadoDes = "Autónomo Sin Asalariados";

        /// <summary>
        /// Converts "1" to "4" into SituacionProfesional, for example "3" gives
        /// AutonomoConAsalariado; anything else gives null.
        /// </summary>
        public static SituacionProfesional? CodeEnumSituacionProfesional(string valor)
        {
            SituacionProfesional? valorRetorno = null; if (!string.IsNullOrEmpty(valor))
            {
                switch (valor)
                {
                    case SituacionProfesionalAsalariadoPrivado: valorRetorno =SituacionProfesional.AsalariadoPrivado; break;
                    case SituacionProfesionalAsalariadoPublico: valorRetorno = SituacionProfesional.AsalariadoPublico; break;
                    case SituacionProfesionalAutonomoConAsalariado: valorRetorno = SituacionProfesional.AutonomoConAsalariado; break;
                    case SituacionProfesionalAutonomoSinAsalariado: valorRetorno = SituacionProfesional.AutonomoSinAsalariado; break;
                }
            }
            return valorRetorno;
        }

        /// <summary>
        /// Returns the situation code "1" to "4", or "" for null or an unmatched value.
        /// </summary>
        public static string DecodeEnumSituacionProfesional(SituacionProfesional? enumValue)
        {
            string valorRetorno = "";
            if (enumValue != null)
            {
                switch (enumValue)
                {
                    case SituacionProfesional.AsalariadoPrivado: valorRetorno =SituacionProfesionalAsalariadoPrivado; break;
                    case SituacionProfesional.AsalariadoPublico: valorRetorno = SituacionProfesionalAsalariadoPublico; break;
                    case SituacionProfesional.AutonomoConAsalariado: valorRetorno = SituacionProfesionalAutonomoConAsalariado; break;
                    case SituacionProfesional.AutonomoSinAsalariado: valorRetorno = SituacionProfesionalAutonomoSinAsalariado; break;
                }
            }
            else valorRetorno = string.Empty;
            return valorRetorno;
        }
        /// <summary>
        /// Returns the accented display label for the situation, for example AsalariadoPublico
        /// gives "Asalariado Sector Público"; null or unmatched values give "".
        /// </summary>
        public static string DecodeEnumSituacionProfesionalDes(SituacionProfesional? enumValue)
        {
            string valorRetorno = "";
            if (enumValue != null)
            {
                switch (enumValue)
                {
                    case SituacionProfesional.AsalariadoPrivado: valorRetorno =SituacionProfesionalAsalariadoPrivadoDes; break;
                    case SituacionProfesional.AsalariadoPublico: valorRetorno = SituacionProfesionalAsalariadoPublicoDes; break;
                    case SituacionProfesional.AutonomoConAsalariado: valorRetorno = SituacionProfesionalAutonomoConAsalariadoDes; break;
                    case SituacionProfesional.AutonomoSinAsalariado: valorRetorno = SituacionProfesionalAutonomoSinAsalariadoDes; break;
                }
            }
            else valorRetorno = string.Empty;
            return valorRetorno;
        }
        #endregion
        #region HoraTrabajo
        /// <summary>
        /// Working hour codes mix two kinds of value: "1" to "24" are hour numbers, while "0" and
        /// "99" come from the Trayecto constants and mark the outbound and return journey. So "0"
        /// gives TrayectoIda, "99" gives TrayectoVuelta and "7" gives Siete; "25", "00" and "07"
        /// give null.
        /// </summary>
        public static HoraTrabajo? CodeEnumHoraTrabajo(string valor)
        {
            HoraTrabajo? valorRetorno = null; if (!string.IsNullOrEmpty(valor))
            {
                switch (valor)
                {
                    // The journey codes are referenced through the Trayecto constants, so changing
                    // those constants changes this mapping as well, while the hour codes below are
                    // written as literals.
                    case EnumMapper.TrayectoIda: valorRetorno = HoraTrabajo.TrayectoIda; break;
                    case EnumMapper.TrayectoVuelta: valorRetorno = HoraTrabajo.TrayectoVuelta; break;
                    // Hour codes are compared as text, so a number has to be formatted without
                    // padding before the call; for example the integer 7 must be passed as "7",
                    // not "07".
                    case "1": valorRetorno = HoraTrabajo.Uno; break;
                    case "2": valorRetorno = HoraTrabajo.Dos; break;
                    case "3": valorRetorno = HoraTrabajo.Tres; break;
                    case "4": valorRetorno = HoraTrabajo.Cuatro; break;
                    case "5": valorRetorno = HoraTrabajo.Cinco; break;
                    case "6": valorRetorno = HoraTrabajo.Seis; break;
                    case "7": valorRetorno = HoraTrabajo.Siete; break;
                    case "8": valorRetorno = HoraTrabajo.Ocho; break;
                    case "9": valorRetorno = HoraTrabajo.Nueve; break;
                    case "10": valorRetorno = HoraTrabajo.Diez; break;
                    case "11": valorRetorno = HoraTrabajo.Once; break;
                    case "12": valorRetorno = HoraTrabajo.Doce; break;
                    case "13": valorRetorno = HoraTrabajo.Trece; break;
                    case "14": valorRetorno = HoraTrabajo.Catorce; break;
                    case "15": valorRetorno = HoraTrabajo.Quince; break;
                    case "16": valorRetorno = HoraTrabajo.Dieciseis; break;
                    case "17": valorRetorno = HoraTrabajo.Diecisiete; break;
                    case "18": valorRetorno = HoraTrabajo.Dieciocho; break;
                    case "19": valorRetorno = HoraTrabajo.Diecinueve; break;
                    case "20": valorRetorno = HoraTrabajo.Veinte; break;
                    case "21": valorRetorno = HoraTrabajo.Veintiuno; break;
                    case "22": valorRetorno = HoraTrabajo.Veintidos; break;
                    case "23": valorRetorno = HoraTrabajo.Veintitres; break;
                    // The highest hour code accepted is "24"; there is no case for a zero hour
                    // apart from the journey code "0".
                    case "24": valorRetorno = HoraTrabajo.Veinticuatro; break;
                }
            }
            return valorRetorno;
        }
        /// <summary>
        /// Reverse of CodeEnumHoraTrabajo: TrayectoIda gives "0", TrayectoVuelta gives "99" and
        /// each hour member gives its number as text, for example Doce gives "12". Null or
        /// unmatched values give "".
        /// </summary>
        public static string DecodeEnumHoraTrabajo(HoraTrabajo? enumValue)
        {
            string valorRetorno = "";
            if (enumValue != null)
            {
                switch (enumValue)
                {
                    // Uses the same Trayecto constants as the Code method, which keeps the two
                    // directions consistent if those codes change.
                    case HoraTrabajo.TrayectoIda: valorRetorno = EnumMapper.TrayectoIda; break;
                    case HoraTrabajo.TrayectoVuelta: valorRetorno = EnumMapper.TrayectoVuelta; break;
                    case HoraTrabajo.Uno: valorRetorno = "1"; break;
                    case HoraTrabajo.Dos: valorRetorno = "2"; break;
                    case HoraTrabajo.Tres: valorRetorno = "3"; break;
                    case HoraTrabajo.Cuatro: valorRetorno = "4"; break;
                    case HoraTrabajo.Cinco: valorRetorno = "5"; break;
                    case HoraTrabajo.Seis: valorRetorno = "6"; break;
                    case HoraTrabajo.Siete: valorRetorno = "7"; break;
                    case HoraTrabajo.Ocho: valorRetorno = "8"; break;
                    case HoraTrabajo.Nueve: valorRetorno = "9"; break;
                    case HoraTrabajo.Diez: valorRetorno = "10"; break;
                    case HoraTrabajo.Once: valorRetorno = "11"; break;
                    case HoraTrabajo.Doce: valorRetorno = "12"; break;
                    case HoraTrabajo.Trece: valorRetorno = "13"; break;
                    case HoraTrabajo.Catorce: valorRetorno = "14"; break;
                    case HoraTrabajo.Quince: valorRetorno = "15"; break;
                    case HoraTrabajo.Dieciseis: valorRetorno = "16"; break;
                    case HoraTrabajo.Diecisiete: valorRetorno = "17"; break;
                    case HoraTrabajo.Dieciocho: valorRetorno = "18"; break;
                    case HoraTrabajo.Diecinueve: valorRetorno = "19"; break;
                    case HoraTrabajo.Veinte: valorRetorno = "20"; break;
                    case HoraTrabajo.Veintiuno: valorRetorno = "21"; break;
                    case HoraTrabajo.Veintidos: valorRetorno = "22"; break;
                    case HoraTrabajo.Veintitres: valorRetorno = "23"; break;
                    case HoraTrabajo.Veinticuatro: valorRetorno = "24"; break;
                }
            }
            else valorRetorno = string.Empty;
            return valorRetorno;
        }
        
        /// <summary>
        /// Display form of the working hour: the two journey members give the words "Ida" and
        /// "Vuelta", while the hour members give the same numeric text as DecodeEnumHoraTrabajo.
        /// Because of this, only the journey cases differ between the code and the label.
        /// </summary>
        public static string DecodeEnumHoraTrabajoDes(HoraTrabajo? enumValue)
        {
            string valorRetorno = "";
            if (enumValue != null)
            {
                switch (enumValue)
                {
                    // Only the journey members have descriptive labels; these come from the
                    // Trayecto Des constants.
                    case HoraTrabajo.TrayectoIda: valorRetorno = EnumMapper.TrayectoIdaDes; break;
                    case HoraTrabajo.TrayectoVuelta: valorRetorno = EnumMapper.TrayectoVueltaDes; break;
                    // For hour members the label is just the number text, so "1" serves as both
                    // the code and the label.
                    case HoraTrabajo.Uno: valorRetorno = "1"; break;
                    case HoraTrabajo.Dos: valorRetorno = "2"; break;
                    case HoraTrabajo.Tres: valorRetorno = "3"; break;
                    case HoraTrabajo.Cuatro: valorRetorno = "4"; break;
                    case HoraTrabajo.Cinco: valorRetorno = "5"; break;
                    case HoraTrabajo.Seis: valorRetorno = "6"; break;
                    case HoraTrabajo.Siete: valorRetorno = "7"; break;
                    case HoraTrabajo.Ocho: valorRetorno = "8"; break;
                    case HoraTrabajo.Nueve: valorRetorno = "9"; break;
                    case HoraTrabajo.Diez: valorRetorno = "10"; break;
                    case HoraTrabajo.Once: valorRetorno = "11"; break;
                    case HoraTrabajo.Doce: valorRetorno = "12"; break;
                    case HoraTrabajo.Trece: valorRetorno = "13"; break;
                    case HoraTrabajo.Catorce: valorRetorno = "14"; break;
                    case HoraTrabajo.Quince: valorRetorno = "15"; break;
                    case HoraTrabajo.Dieciseis: valorRetorno = "16"; break;
                    case HoraTrabajo.Diecisiete: valorRetorno = "17"; break;
                    case HoraTrabajo.Dieciocho: valorRetorno = "18"; break;
                    case HoraTrabajo.Diecinueve: valorRetorno = "19"; break;
                    case HoraTrabajo.Veinte: valorRetorno = "20"; break;
                    case HoraTrabajo.Veintiuno: valorRetorno = "21"; break;
                    case HoraTrabajo.Veintidos: valorRetorno = "22"; break;
                    case HoraTrabajo.Veintitres: valorRetorno = "23"; break;
                    case HoraTrabajo.Veinticuatro: valorRetorno = "24"; break;
                }
            }
            else valorRetorno = string.Empty;
            return valorRetorno;
        }
        #endregion
        #region TipoRepresentante
        /// <summary>
        /// Representative type codes start at "0": "0" for Empresa, "1" for Gestoria and "2" for
        /// Mutua. These constants have no group prefix in their names, unlike the other groups.
        /// </summary>
        public const string Empresa = "0";
        public const string EmpresaDes = "Empresa";
        public const string Gestoria = "1";
        public const string GestoriaDes = "Gestoría";
        public const string Mutua = "2";
        public const string MutuaDes = "Mutua";
        /// <summary>
        /// Converts "0", "1" or "2" into TipoRepresentante; any other input, and null or "", gives
        /// null. Because "0" is a valid code here, a default-initialised numeric field formatted as
        /// text would read as Empresa.
        /// </summary>
        public static TipoRepresentante? CodeEnumTiposRepresentante(string valor)
        {
            TipoRepresentante? valorRetorno = null; if (!string.IsNullOrEmpty(valor))
            {
                switch (valor)
                {
                    case EnumMapper.Empresa: valorRetorno = TipoRepresentante.Empresa; break;
                    case EnumMapper.Gestoria: valorRetorno = TipoRepresentante.Gestoria; break;
                    case EnumMapper.Mutua: valorRetorno = TipoRepresentante.Mutua; break;
                }
            }
            return valorRetorno;
        }
        /// <summary>
        /// Returns "0", "1" or "2" for the representative type, or "" for null or an unmatched
        /// value.
        /// </summary>
        public static string DecodeEnumTiposRepresentante(TipoRepresentante? enumValue)
        {
            string valorRetorno = "";
            if (enumValue != null)
            {
                switch (enumValue)
                {
                    case TipoRepresentante.Empresa: valorRetorno = EnumMapper.Empresa; break;
                    case TipoRepresentante.Gestoria: valorRetorno = EnumMapper.Gestoria; break;
                    case TipoRepresentante.Mutua: valorRetorno = EnumMapper.Mutua; break;
                }
            }
            else valorRetorno = string.Empty;
            return valorRetorno;
        }

        /// <summary>
        /// Returns "Empresa", "Gestoría" or "Mutua", or "" when there is no value.
        /// </summary>
        public static string DecodeEnumTiposRepresentanteDes(TipoRepresentante? enumValue)
        {
            string valorRetorno = "";
            if (enumValue != null)
            {
                switch (enumValue)
                {
                    case TipoRepresentante.Empresa: valorRetorno = EmpresaDes; break;
                    case TipoRepresentante.Gestoria: valorRetorno = GestoriaDes; break;
                    case TipoRepresentante.Mutua: valorRetorno = MutuaDes; break;
                }
            }
            else valorRetorno = string.Empty;
            return valorRetorno;
        }


        #endregion
        #region Presentacion
        /// <summary>
        /// Submission mode codes: "1" for DELTA and "2" for DELTA with CONTA; the second label
        /// contains the text " + ".
        /// </summary>
        public const string PresentacionDELTA = "1";
        public const string PresentacionDELTADes = "DELTA";
        public const string PresentacionDELTACONTA = "2";
        public const string PresentacionDELTACONTADes = "DELTA + CONTA";
        /// <summary>
        /// Converts "1" or "2" into Presentacion; other input gives null.
        /// </summary>
        public static Presentacion? CodeEnumPresentacion(string valor)
        {
            Presentacion? valorRetorno = null; if (!string.IsNullOrEmpty(valor))
            {
                switch (valor)
                {
                    case EnumMapper.PresentacionDELTA: valorRetorno = Presentacion.DELTA; break;
                    case EnumMapper.PresentacionDELTACONTA: valorRetorno = Presentacion.DELTACONTA; break;
                }
            }
            return valorRetorno;
        }
        /// <summary>
        /// Returns "1" or "2" for the submission mode, or "" for null or an unmatched value.
        /// </summary>
        public static string DecodeEnumPresentacion(Presentacion? enumValue)
        {
            string valorRetorno = "";
            if (enumValue != null)
            {
                switch (enumValue)
                {
                    case Presentacion.DELTA: valorRetorno = EnumMapper.PresentacionDELTA; break;
                    case Presentacion.DELTACONTA: valorRetorno = EnumMapper.PresentacionDELTACONTA; break;
                }
            }
            else valorRetorno = string.Empty;
            return valorRetorno;
        }
        /// <summary>
        /// Returns "DELTA" or "DELTA + CONTA", or "" when there is none.
        /// </summary>
        public static string DecodeEnumPresentacionDes(Presentacion? enumValue)
        {
            string valorRetorno = "";
            if (enumValue != null)
            {
                switch (enumValue)
                {
                    case Presentacion.DELTA: valorRetorno = PresentacionDELTADes; break;
                    case Presentacion.DELTACONTA: valorRetorno = PresentacionDELTACONTADes; break;
                }
            }
            else valorRetorno = string.Empty;
            return valorRetorno;
        }
        #endregion
        #region EstadoParte
        /// <summary>
        /// Report state codes are the single letters "V", "P" and "R". The constant named Borrador
        /// maps to the enum member PendienteValidar, and the Des texts are uppercase because
        /// CodeEnumEstadoParteDes parses them back exactly.
        /// </summary>
        public const string EstadoParteBorrador = "V";
        public const string EstadoParteBorradorDes = "PDTE. VALIDAR";
        public const string EstadoPartePendienteRemesar = "P";
        public const string EstadoPartePendienteRemesarDes = "PDTE. REMESAR";
        public const string EstadoParteRemesado = "R";
        public const string EstadoParteRemesadoDes = "REMESADO";
        /// <summary>
        /// Converts the state letter into EstadoParte: "V" gives PendienteValidar, "P" gives
        /// PendienteRemesar and "R" gives Remesado. Lowercase letters and other text give null.
        /// </summary>
        public static EstadoParte? CodeEnumEstadoParte(string valor)
        {
            EstadoParte? valorRetorno = null; if (!string.IsNullOrEmpty(valor))
            {
                switch (valor)
                {
                    case EnumMapper.EstadoParteBorrador: valorRetorno = EstadoParte.PendienteValidar; break;
                    case EnumMapper.EstadoPartePendienteRemesar: valorRetorno = EstadoParte.PendienteRemesar; break;
                    case EnumMapper.EstadoParteRemesado: valorRetorno = EstadoParte.Remesado; break;
                }
            }
            return valorRetorno;
        }

        /// <summary>
        /// The only method that turns a description back into an enum. It needs the exact label
        /// text, for example "PDTE. REMESAR" with its full stop, single space and uppercase
        /// letters; "Pdte. remesar" or extra spaces give null. Editing a Des constant changes the
        /// text accepted here as well.
        /// </summary>
        public static EstadoParte? CodeEnumEstadoParteDes(string valor)
        {
            EstadoParte? valorRetorno = null; if (!string.IsNullOrEmpty(valor))
            {
                switch (valor)
                {
                    // These case labels are the Des constants, so two states with the same
                    // description would be a duplicate case label and stop the build.
                    case EnumMapper.EstadoParteBorradorDes: valorRetorno = EstadoParte.PendienteValidar; break;
                    case EnumMapper.EstadoPartePendienteRemesarDes: valorRetorno = EstadoParte.PendienteRemesar; break;
                    case EnumMapper.EstadoParteRemesadoDes: valorRetorno = EstadoParte.Remesado; break;
                }
            }
            return valorRetorno;
        }
        /// <summary>
        /// Returns the state letter "V", "P" or "R", or "" for null or an unmatched value. Its
        /// output feeds CodeEnumEstadoParte for the reverse step.
        /// </summary>
        public static string DecodeEnumEstadoParte(EstadoParte? enumValue)
        {
            string valorRetorno = "";
            if (enumValue!=null)
            {
                switch (enumValue)
                {
                    case EstadoParte.PendienteValidar: valorRetorno = EnumMapper.EstadoParteBorrador; break;
                    case EstadoParte.PendienteRemesar: valorRetorno = EnumMapper.EstadoPartePendienteRemesar; break;
                    case EstadoParte.Remesado: valorRetorno = EnumMapper.EstadoParteRemesado; break;
                }
            }
            else valorRetorno = string.Empty;
            return valorRetorno;
        }
        /// <summary>
        /// Returns the uppercase state label, which CodeEnumEstadoParteDes can read back to the
        /// same enum value; null or unmatched values give "".
        /// </summary>
        public static string DecodeEnumEstadoParteDes(EstadoParte? enumValue)
        {
            string valorRetorno = "";
            if (enumValue != null)
            {
                switch (enumValue)
                {
                    case EstadoParte.PendienteValidar: valorRetorno = EstadoParteBorradorDes; break;
                    case EstadoParte.PendienteRemesar: valorRetorno = EstadoPartePendienteRemesarDes; break;
                    case EstadoParte.Remesado: valorRetorno = EstadoParteRemesadoDes; break;
                }
            }
            else valorRetorno = string.Empty;
            return valorRetorno;
        }
        #endregion

        /// <summary>
        /// Catalogue type constants come in threes: the code, which is the type name itself in
        /// uppercase; a description; and an integer ending in Long. These constants sit outside any
        /// region but are used only by the four TiposCodigoDescripcion methods below.
        /// </summary>
        public const string TiposCodigoDescripcionACTFISICA = "ACTFISICA";
        public const string TiposCodigoDescripcionACTFISICADes = "Actividad Física";
        /// <summary>
        /// Integer returned by DecodeEnumTiposCodigoDescripcionLong for ACTFISICA; the Long values
        /// are ints, unlike the string codes, and several catalogues share the same number.
        /// </summary>
        public const int TiposCodigoDescripcionACTFISICALong = 2;

        public const string TiposCodigoDescripcionAGENTES = "AGENTES";
        public const string TiposCodigoDescripcionAGENTESDes = "Agentes";
        public const int TiposCodigoDescripcionAGENTESLong = 8;

        public const string TiposCodigoDescripcionCNAET = "CNAET";
        public const string TiposCodigoDescripcionCNAETDes = "CNAET";
        public const int TiposCodigoDescripcionCNAETLong = 4;

        public const string TiposCodigoDescripcionCNAEE = "CNAEE";
        public const string TiposCodigoDescripcionCNAEEDes = "CNAEE";
        public const int TiposCodigoDescripcionCNAEELong = 3;

        public const string TiposCodigoDescripcionCNO = "CNO";
        public const string TiposCodigoDescripcionCNODes = "CNO";
        public const int TiposCodigoDescripcionCNOLong = 3;

        public const string TiposCodigoDescripcionCONTRATOS = "CONTRATOS";
        public const string TiposCodigoDescripcionCONTRATOSDes = "CONTRATOS";
        public const int TiposCodigoDescripcionCONTRATOSLong = 3;

        public const string TiposCodigoDescripcionDESCLESION = "DESCLESION";
        public const string TiposCodigoDescripcionDESCLESIONDes = "Descripción de la lesión";
        public const int TiposCodigoDescripcionDESCLESIONLong = 3;

        public const string TiposCodigoDescripcionDESVIACION = "DESVIACION";
        public const string TiposCodigoDescripcionDESVIACIONDes = "DESVIACION";
        public const int TiposCodigoDescripcionDESVIACIONLong = 2;

        public const string TiposCodigoDescripcionEPIGRAFES = "EPIGRAFES";
        public const string TiposCodigoDescripcionEPIGRAFESDes = "EPIGRAFES";
        public const int TiposCodigoDescripcionEPIGRAFESLong = 3;

        public const string TiposCodigoDescripcionFRCONTACTO = "FRCONTACTO";
        public const string TiposCodigoDescripcionFRCONTACTODes = "FRCONTACTO";
        public const int TiposCodigoDescripcionFRCONTACTOLong = 2;

        public const string TiposCodigoDescripcionMUNICIPIOS = "MUNICIPIOS";
        public const string TiposCodigoDescripcionMUNICIPIOSDes = "MUNICIPIOS";
        public const int TiposCodigoDescripcionMUNICIPIOSLong = 5;

        public const string TiposCodigoDescripcionMUTUAS = "MUTUAS";
        public const string TiposCodigoDescripcionMUTUASDes = "MUTUAS";
        public const int TiposCodigoDescripcionMUTUASLong = 3;

        public const string TiposCodigoDescripcionOCUPACION = "OCUPACION";
        public const string TiposCodigoDescripcionOCUPACIONDes = "OCUPACION";
        public const int TiposCodigoDescripcionOCUPACIONLong = 1;

        public const string TiposCodigoDescripcionOPERACION = "OPERACION";
        public const string TiposCodigoDescripcionOPERACIONDes = "OPERACION";
        public const int TiposCodigoDescripcionOPERACIONLong = 4;

        public const string TiposCodigoDescripcionPAISES = "PAISES";
        public const string TiposCodigoDescripcionPAISESDes = "PAISES";
        public const int TiposCodigoDescripcionPAISESLong = 3;

        public const string TiposCodigoDescripcionPROVINCIAS = "PROVINCIAS";
        public const string TiposCodigoDescripcionPROVINCIASDes = "PROVINCIAS";
        public const int TiposCodigoDescripcionPROVINCIASLong = 2;

        public const string TiposCodigoDescripcionPRTCUERPO = "PRTCUERPO";
        public const string TiposCodigoDescripcionPRTCUERPODes = "PRTCUERPO";
        public const int TiposCodigoDescripcionPRTCUERPOLong = 2;

        public const string TiposCodigoDescripcionREGSSOCIAL = "REGSSOCIAL";
        public const string TiposCodigoDescripcionREGSSOCIALDes = "REGSSOCIAL";
        public const int TiposCodigoDescripcionREGSSOCIALLong = 2;

        public const string TiposCodigoDescripcionTPLUGAR = "TPLUGAR";
        public const string TiposCodigoDescripcionTPLUGARDes = "TPLUGAR";
        public const int TiposCodigoDescripcionTPLUGARLong = 3;

        public const string TiposCodigoDescripcionTPTRABAJO = "TPTRABAJO";
        public const string TiposCodigoDescripcionTPTRABAJODes = "TPTRABAJO";
        public const int TiposCodigoDescripcionTPTRABAJOLong = 2;

            
        /// <summary>
        /// Converts a catalogue type name into the enum, for example "MUNICIPIOS" gives
        /// TiposCodigoDescripcion.MUNICIPIOS. The match is exact and case-sensitive, so
        /// "municipios" or a trailing space gives null, as do null and "".
        /// </summary>
        public static TiposCodigoDescripcion? CodeEnumTiposCodigoDescripcion(string valor)
        {
            TiposCodigoDescripcion? valorRetorno = null; if (!string.IsNullOrEmpty(valor))
            {
                switch (valor)
                {
                    case EnumMapper.TiposCodigoDescripcionACTFISICA: valorRetorno = TiposCodigoDescripcion.ACTFISICA; break;
                    case EnumMapper.TiposCodigoDescripcionAGENTES: valorRetorno = TiposCodigoDescripcion.AGENTES; break;
                    // Case order does not matter in a string switch; CNAEE appears before CNAET
                    // here, the reverse of the constant declarations, with no effect on the
                    // result.
                    case EnumMapper.TiposCodigoDescripcionCNAEE: valorRetorno =TiposCodigoDescripcion.CNAEE; break;
                    case EnumMapper.TiposCodigoDescripcionCNAET: valorRetorno = TiposCodigoDescripcion.CNAET; break;
                    case EnumMapper.TiposCodigoDescripcionCNO: valorRetorno = TiposCodigoDescripcion.CNO; break;
                    case EnumMapper.TiposCodigoDescripcionCONTRATOS: valorRetorno = TiposCodigoDescripcion.CONTRATOS; break;
                    case EnumMapper.TiposCodigoDescripcionDESCLESION: valorRetorno = TiposCodigoDescripcion.DESCLESION; break;
                    case EnumMapper.TiposCodigoDescripcionDESVIACION: valorRetorno = TiposCodigoDescripcion.DESVIACION; break;
                    case EnumMapper.TiposCodigoDescripcionEPIGRAFES: valorRetorno = TiposCodigoDescripcion.EPIGRAFES; break;
                    case EnumMapper.TiposCodigoDescripcionFRCONTACTO: valorRetorno = TiposCodigoDescripcion.FRCONTACTO; break;
                    case EnumMapper.TiposCodigoDescripcionMUNICIPIOS: valorRetorno = TiposCodigoDescripcion.MUNICIPIOS; break;
                    case EnumMapper.TiposCodigoDescripcionMUTUAS: valorRetorno = TiposCodigoDescripcion.MUTUAS; break;
                    case EnumMapper.TiposCodigoDescripcionOCUPACION: valorRetorno = TiposCodigoDescripcion.OCUPACION; break;
                    case EnumMapper.TiposCodigoDescripcionOPERACION: valorRetorno = TiposCodigoDescripcion.OPERACION; break;
                    case EnumMapper.TiposCodigoDescripcionPAISES: valorRetorno = TiposCodigoDescripcion.PAISES; break;
                    case EnumMapper.TiposCodigoDescripcionPROVINCIAS: valorRetorno = TiposCodigoDescripcion.PROVINCIAS; break;
                    case EnumMapper.TiposCodigoDescripcionPRTCUERPO: valorRetorno = TiposCodigoDescripcion.PRTCUERPO; break;
                    case EnumMapper.TiposCodigoDescripcionREGSSOCIAL: valorRetorno = TiposCodigoDescripcion.REGSSOCIAL; break;
                    case EnumMapper.TiposCodigoDescripcionTPLUGAR: valorRetorno = TiposCodigoDescripcion.TPLUGAR; break;
                    case EnumMapper.TiposCodigoDescripcionTPTRABAJO: valorRetorno = TiposCodigoDescripcion.TPTRABAJO; break;
                }
            }
            return valorRetorno;
        }
        /// <summary>
        /// Returns the catalogue code, which is the uppercase type name, for example PAISES gives
        /// "PAISES". Null or unmatched values give "".
        /// </summary>
        public static string DecodeEnumTiposCodigoDescripcion(TiposCodigoDescripcion? enumValue)
        {
            string valorRetorno = "";
            if (enumValue != null)
            {
                switch (enumValue)
                {
                    case TiposCodigoDescripcion.ACTFISICA: valorRetorno = EnumMapper.TiposCodigoDescripcionACTFISICA; break;
                    case TiposCodigoDescripcion.AGENTES: valorRetorno = EnumMapper.TiposCodigoDescripcionAGENTES; break;
                    case TiposCodigoDescripcion.CNAEE: valorRetorno = EnumMapper.TiposCodigoDescripcionCNAEE; break;
                    case TiposCodigoDescripcion.CNAET: valorRetorno = EnumMapper.TiposCodigoDescripcionCNAET; break;
                    case TiposCodigoDescripcion.CNO: valorRetorno = EnumMapper.TiposCodigoDescripcionCNO; break;
                    case TiposCodigoDescripcion.CONTRATOS: valorRetorno = EnumMapper.TiposCodigoDescripcionCONTRATOS; break;
                    case TiposCodigoDescripcion.DESCLESION: valorRetorno = EnumMapper.TiposCodigoDescripcionDESCLESION; break;
                    case TiposCodigoDescripcion.DESVIACION: valorRetorno = EnumMapper.TiposCodigoDescripcionDESVIACION; break;
                    case TiposCodigoDescripcion.EPIGRAFES: valorRetorno = EnumMapper.TiposCodigoDescripcionEPIGRAFES; break;
                    case TiposCodigoDescripcion.FRCONTACTO: valorRetorno = EnumMapper.TiposCodigoDescripcionFRCONTACTO; break;
                    case TiposCodigoDescripcion.MUNICIPIOS: valorRetorno = EnumMapper.TiposCodigoDescripcionMUNICIPIOS; break;
                    case TiposCodigoDescripcion.MUTUAS: valorRetorno = EnumMapper.TiposCodigoDescripcionMUTUAS; break;
                    case TiposCodigoDescripcion.OCUPACION: valorRetorno = EnumMapper.TiposCodigoDescripcionOCUPACION; break;
                    case TiposCodigoDescripcion.OPERACION: valorRetorno = EnumMapper.TiposCodigoDescripcionOPERACION; break;
                    case TiposCodigoDescripcion.PAISES: valorRetorno = EnumMapper.TiposCodigoDescripcionPAISES; break;
                    case TiposCodigoDescripcion.PROVINCIAS: valorRetorno = EnumMapper.TiposCodigoDescripcionPROVINCIAS; break;
                    case TiposCodigoDescripcion.PRTCUERPO: valorRetorno = EnumMapper.TiposCodigoDescripcionPRTCUERPO; break;
                    case TiposCodigoDescripcion.REGSSOCIAL: valorRetorno = EnumMapper.TiposCodigoDescripcionREGSSOCIAL; break;
                    case TiposCodigoDescripcion.TPLUGAR: valorRetorno = EnumMapper.TiposCodigoDescripcionTPLUGAR; break;
                    case TiposCodigoDescripcion.TPTRABAJO: valorRetorno = EnumMapper.TiposCodigoDescripcionTPTRABAJO; break;
                }
            }
            else valorRetorno = string.Empty;
            return valorRetorno;
        }
        /// <summary>
        /// Returns the catalogue description. Only ACTFISICA, AGENTES and DESCLESION have readable
        /// labels that differ from their codes; the rest return the same uppercase text as the
        /// code. Null or unmatched values give "".
        /// </summary>
        public static string DecodeEnumTiposCodigoDescripcionDes(TiposCodigoDescripcion? enumValue)
        {
            string valorRetorno = "";
            if (enumValue != null)
            {
                switch (enumValue)
                {
                    case TiposCodigoDescripcion.ACTFISICA: valorRetorno = EnumMapper.TiposCodigoDescripcionACTFISICADes; break;
                    case TiposCodigoDescripcion.AGENTES: valorRetorno = EnumMapper.TiposCodigoDescripcionAGENTESDes; break;
                    case TiposCodigoDescripcion.CNAEE: valorRetorno = EnumMapper.TiposCodigoDescripcionCNAEEDes; break;
                    case TiposCodigoDescripcion.CNAET: valorRetorno = EnumMapper.TiposCodigoDescripcionCNAETDes; break;
                    case TiposCodigoDescripcion.CNO: valorRetorno = EnumMapper.TiposCodigoDescripcionCNODes; break;
                    case TiposCodigoDescripcion.CONTRATOS: valorRetorno = EnumMapper.TiposCodigoDescripcionCONTRATOSDes; break;
                    case TiposCodigoDescripcion.DESCLESION: valorRetorno = EnumMapper.TiposCodigoDescripcionDESCLESIONDes; break;
                    case TiposCodigoDescripcion.DESVIACION: valorRetorno = EnumMapper.TiposCodigoDescripcionDESVIACIONDes; break;
                    case TiposCodigoDescripcion.EPIGRAFES: valorRetorno = EnumMapper.TiposCodigoDescripcionEPIGRAFESDes; break;
                    case TiposCodigoDescripcion.FRCONTACTO: valorRetorno = EnumMapper.TiposCodigoDescripcionFRCONTACTODes; break;
                    case TiposCodigoDescripcion.MUNICIPIOS: valorRetorno = EnumMapper.TiposCodigoDescripcionMUNICIPIOSDes; break;
                    case TiposCodigoDescripcion.MUTUAS: valorRetorno = EnumMapper.TiposCodigoDescripcionMUTUASDes; break;
                    case TiposCodigoDescripcion.OCUPACION: valorRetorno = EnumMapper.TiposCodigoDescripcionOCUPACIONDes; break;
                    case TiposCodigoDescripcion.OPERACION: valorRetorno = EnumMapper.TiposCodigoDescripcionOPERACIONDes; break;
                    case TiposCodigoDescripcion.PAISES: valorRetorno = EnumMapper.TiposCodigoDescripcionPAISESDes; break;
                    case TiposCodigoDescripcion.PROVINCIAS: valorRetorno = EnumMapper.TiposCodigoDescripcionPROVINCIASDes; break;
                    case TiposCodigoDescripcion.PRTCUERPO: valorRetorno = EnumMapper.TiposCodigoDescripcionPRTCUERPODes; break;
                    case TiposCodigoDescripcion.REGSSOCIAL: valorRetorno = EnumMapper.TiposCodigoDescripcionREGSSOCIALDes; break;
                    case TiposCodigoDescripcion.TPLUGAR: valorRetorno = EnumMapper.TiposCodigoDescripcionTPLUGARDes; break;
                    case TiposCodigoDescripcion.TPTRABAJO: valorRetorno = EnumMapper.TiposCodigoDescripcionTPTRABAJODes; break;
                }
            }
            else valorRetorno = string.Empty;
            return valorRetorno;
        }

        /// <summary>
        /// Returns the integer Long constant for a catalogue type, for example AGENTES gives 8,
        /// MUNICIPIOS gives 5 and OCUPACION gives 1. Unlike the string Decode methods it returns
        /// null rather than a default for both a null argument and an unmatched value, so callers
        /// must handle the null.
        /// </summary>
        public static int? DecodeEnumTiposCodigoDescripcionLong(TiposCodigoDescripcion? enumValue)
        {
            // Starting from null instead of 0 keeps a missing result apart from a real number,
            // since no Long constant is 0.
            int? valorRetorno = null;
            if (enumValue != null)
            {
                switch (enumValue)
                {
                    case TiposCodigoDescripcion.ACTFISICA: valorRetorno = EnumMapper.TiposCodigoDescripcionACTFISICALong; break;
                    case TiposCodigoDescripcion.AGENTES: valorRetorno = EnumMapper.TiposCodigoDescripcionAGENTESLong; break;
                    case TiposCodigoDescripcion.CNAEE: valorRetorno = EnumMapper.TiposCodigoDescripcionCNAEELong; break;
                    case TiposCodigoDescripcion.CNAET: valorRetorno = EnumMapper.TiposCodigoDescripcionCNAETLong; break;
                    case TiposCodigoDescripcion.CNO: valorRetorno = EnumMapper.TiposCodigoDescripcionCNOLong; break;
                    case TiposCodigoDescripcion.CONTRATOS: valorRetorno = EnumMapper.TiposCodigoDescripcionCONTRATOSLong; break;
                    case TiposCodigoDescripcion.DESCLESION: valorRetorno = EnumMapper.TiposCodigoDescripcionDESCLESIONLong; break;
                    case TiposCodigoDescripcion.DESVIACION: valorRetorno = EnumMapper.TiposCodigoDescripcionDESVIACIONLong; break;
                    case TiposCodigoDescripcion.EPIGRAFES: valorRetorno = EnumMapper.TiposCodigoDescripcionEPIGRAFESLong; break;
                    case TiposCodigoDescripcion.FRCONTACTO: valorRetorno = EnumMapper.TiposCodigoDescripcionFRCONTACTOLong; break;
                    case TiposCodigoDescripcion.MUNICIPIOS: valorRetorno = EnumMapper.TiposCodigoDescripcionMUNICIPIOSLong; break;
                    case TiposCodigoDescripcion.MUTUAS: valorRetorno = EnumMapper.TiposCodigoDescripcionMUTUASLong; break;
                    case TiposCodigoDescripcion.OCUPACION: valorRetorno = EnumMapper.TiposCodigoDescripcionOCUPACIONLong; break;
                    case TiposCodigoDescripcion.OPERACION: valorRetorno = EnumMapper.TiposCodigoDescripcionOPERACIONLong; break;
                    case TiposCodigoDescripcion.PAISES: valorRetorno = EnumMapper.TiposCodigoDescripcionPAISESLong; break;
                    case TiposCodigoDescripcion.PROVINCIAS: valorRetorno = EnumMapper.TiposCodigoDescripcionPROVINCIASLong; break;
                    case TiposCodigoDescripcion.PRTCUERPO: valorRetorno = EnumMapper.TiposCodigoDescripcionPRTCUERPOLong; break;
                    case TiposCodigoDescripcion.REGSSOCIAL: valorRetorno = EnumMapper.TiposCodigoDescripcionREGSSOCIALLong; break;
                    case TiposCodigoDescripcion.TPLUGAR: valorRetorno = EnumMapper.TiposCodigoDescripcionTPLUGARLong; break;
                    case TiposCodigoDescripcion.TPTRABAJO: valorRetorno = EnumMapper.TiposCodigoDescripcionTPTRABAJOLong; break;
                }
            }
            // Returns null for a null argument and for an enum value with no case, or the matching
            // Long constant otherwise.
            return valorRetorno;
        }

    }
}
