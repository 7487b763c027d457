/*
 * Holds a tax identifier split into an optional leading letter, a number string and an optional
 * control character, and computes or formats that control character. ToString is the hub: it
 * builds the dashed form from the three fields, and the Numero getter, GetHashCode and Equals all
 * read it, so changing its padding rules changes equality and the value Numero returns. CalcularDC
 * picks one of three rules from the letter: a weighted digit sum for letters other than X, Y and Z
 * (through CalculoCIFCorrecto and CalcularLetraNIFCIF), a remainder-23 letter table when there is
 * no letter, and the same table after an offset for X, Y and Z. CalcularDC writes its answer into
 * DigitoControl, so Letra and Numero must be set before it is called. Property setters raise
 * change notifications only when the value actually changes.
 */
using System;
using System.Runtime.Serialization;

namespace FENLARO.Accidentes.AyudaDelta.Entities.Comunes
{
    // In this class Letra, Numero and DigitoControl are the data members; CIFValido carries no
    // DataMember attribute and is left out of the data contract.
    [Serializable()]
    #region Serialization Data Contract

    [DataContract]

    #endregion Serialization Data Contract
    public class CIF : EntityBaseSimple, IEquatable<CIF>, IComparable
    {
        /// <summary>
        /// Nothing in this class reads this flag in any computation; it only backs CIFValido.
        /// </summary>
        private Boolean cifValido;
        /// <summary>
        /// X, Y and Z send every method to the 7-digit, remainder-23 path, any other letter to the
        /// weighted-sum path, and a null letter with a number present to the plain remainder-23
        /// path.
        /// </summary>
        private Char? letra;
        /// <summary>
        /// Raw number text as set; ToString pads it, and for letters other than X, Y and Z parses
        /// it with Int32.Parse, so it must then be numeric or formatting throws FormatException.
        /// </summary>
        private String numero;
        /// <summary>
        /// A digit or letter written by CalcularDC, or null when the number already ends in a valid
        /// control digit or no value could be computed.
        /// </summary>
        private Char? digitoControl;

        public Boolean CIFValido
        {
            get { return cifValido; }
            set
            {
                // Raising the event only on a real change keeps listeners from reacting to no-op
                // assignments; every setter below follows the same pattern.
                if (value != cifValido)
                {
                    cifValido = value;
                    RaisePropertyChanged("CIFValido");
                }
            }
        }

        /// <summary>
        /// Changing the letter does not recompute DigitoControl; CalcularDC has to be called again.
        /// </summary>
        [DataMember]
        public Char? Letra
        {
            get { return letra; }
            set
            {
                if (value != letra)
                {
                    letra = value;
                    RaisePropertyChanged("Letra");
                }
            }
        }

        [DataMember]
        public String Numero
        {
            get
            {
                // The getter returns the number as ToString lays it out, not the raw field: with a
                // letter the first dash segment has length 1, so the second segment is taken, e.g.
                // letra 'B', numero "123", DigitoControl 'D' gives "B-0000123-D" and Numero
                // "0000123"; without a letter the first segment is the padded number, e.g.
                // "00000123".
                if (!String.IsNullOrEmpty(ToString()))
                {
                    if (ToString().Split('-')[0].Length == 1)
                        return ToString().Split('-')[1];
                    else
                        return ToString().Split('-')[0];
                }
                else
                {
                    // Reached only when ToString is empty, i.e. numero is null or empty and there
                    // is no control character, so the raw field (null or "") comes back.
                    return numero;
                }
            }
            set
            {
                // The setter stores the raw value, so reading back can differ: setting "123" with
                // no letter reads back as "00000123".
                if (value != numero)
                {
                    numero = value;
                    RaisePropertyChanged("Numero");
                }
            }
        }

        /// <summary>
        /// CalcularDC writes this, but it can also be set directly; ToString prints whatever is
        /// stored.
        /// </summary>
        [DataMember]
        public Char? DigitoControl
        {
            get { return digitoControl; }
            set
            {
                if (value != digitoControl)
                {
                    digitoControl = value;
                    RaisePropertyChanged("DigitoControl");
                }
            }
        }

        public CIF() { }

        /// <summary>
        /// Formatea una string si esta es un CIF(NIE) plano
        /// </summary>
        /// <param name="res">Cadena inicial</param>
        /// <returns>Nueva cadena</returns>
        private String FormateoCIFNIFNIE(String res)
        {
            // res only decides the empty case; any non-empty input is discarded and the string is
            // rebuilt from the fields in the same layout as ToString, without dashes.
            if (String.IsNullOrEmpty(res))
                return res;

            // For letters other than X, Y and Z the number is parsed, so leading zeros are
            // normalized and non-numeric text throws; it is padded to 7 digits when a control
            // character follows and to 8 otherwise, e.g. 'B', "1234567", 'D' gives "B1234567D".
            if (letra.HasValue && ((letra.Value != 'X') && (letra.Value != 'Y') && (letra.Value != 'Z')) && !String.IsNullOrEmpty(numero))
            {
                res = String.Empty;
                if (digitoControl.HasValue)
                {
                    res = Convert.ToString(letra) + Int32.Parse(numero).ToString().PadLeft(7, '0') + Convert.ToString(digitoControl);
                }
                else
                {
                    res = Convert.ToString(letra) + Int32.Parse(numero).ToString().PadLeft(8, '0');
                }
                return res;
            }
            else if (!String.IsNullOrEmpty(numero))
            {
                // For X, Y, Z or no letter the text is padded without parsing, to 7 only for X, Y
                // or Z with a control character, otherwise to 8, e.g. 'X', "123", 'L' gives
                // "X0000123L".
                res = String.Empty;
                if (letra.HasValue)
                    res = Convert.ToString(letra);

                if (digitoControl.HasValue && letra.HasValue && (((letra.Value == 'X') || (letra.Value == 'Y')) || letra.Value == 'Z'))
                    res += numero.PadLeft(7, '0');
                else
                    res += numero.PadLeft(8, '0');
                if (digitoControl.HasValue)
                    res += Convert.ToString(digitoControl);

                return res;
            }
            else
                return String.Empty;
        }

        /// <summary>
        /// Normalizes the number of an X, Y or Z identifier to 7 digits: an 8-character number with
        /// a leading zero loses that zero, e.g. "01234567" becomes "1234567", and anything shorter
        /// is left-padded to 7. Other letters, no letter, or a null letter and number leave the
        /// object unchanged; whenever the method returns, it returns true.
        /// </summary>
        public Boolean FormatearNIEAyudaDelta()
        {
            Boolean resultado = true;
            try
            {
                String letraDC = String.Empty;
                String numeroDC = String.Empty;

                if ((this.Letra == null) && (this.Numero == null))
                {
                    letraDC = String.Empty;
                }
                else
                {
                    if (this.Letra == 'X' || this.Letra == 'Y' || this.Letra == 'Z')
                    {
                        // Numero is read through its getter, so it already carries ToString's
                        // 7-digit padding and only an 8-character value starting with '0' needs
                        // trimming.
                        if (this.Numero.Length == 8 && this.Numero[0] == '0')
                            this.Numero = this.Numero.Substring(1, this.Numero.Length - 1);
                        else
                            this.Numero = this.Numero.PadLeft(7, '0');
                                    return resultado;

                    }
                }


            }
            catch (Exception)
            {
                // Rethrows with the original stack trace, so callers see the failure unchanged.
                throw;
            }
            return resultado;
        }

        /// <summary>
        /// Computes DigitoControl from Letra and Numero and stores it, choosing the rule from the
        /// letter; the return value is false when that rule could not produce a character. With
        /// both Letra and Numero null it returns true and leaves DigitoControl untouched.
        /// </summary>
        public Boolean CalcularDC()
        {
            Boolean resultado = true;
            try
            {
                String letraDC = String.Empty;
                String numeroDC = String.Empty;

                if ((this.Letra == null) && (this.Numero == null))
                {
                    letraDC = String.Empty;
                }
                else
                {
                    if (this.Letra.HasValue && this.Letra != 'X' && this.Letra != 'Y' && this.Letra != 'Z')
                    {
                        // letraDC is still empty here, so this block always runs for letters other
                        // than X, Y and Z and the method returns from it.
                        if ((letraDC == null) || (letraDC == ""))
                        {
                            // Cogemos los valores extraidos del CIF
                            Int32 numeroCalc = Convert.ToInt32(this.Numero) / 10;
                            // The last digit of the number is treated as a possible embedded
                            // control digit, e.g. "12345674" splits into 1234567 and "4".
                            letraDC = Convert.ToString(Convert.ToInt32(this.Numero) % 10);

                            // Calculamos el DC correcto
                            resultado = CalculoCIFCorrecto(numeroCalc.ToString(), "N", out numeroDC);

                            // For 'B' and 1234567 the "N" check yields "4", which matches, so the
                            // trailing digit is accepted and DigitoControl is cleared; letters
                            // whose rule gives a letter, and K, L and M which give nothing, never
                            // match a digit and go to the else branch.
                            if (numeroDC.ToString().Trim() == letraDC.ToString().Trim())
                            {
                                // El número corresponde al DC correcto. 
                                letraDC = string.Empty;
                            }
                            else
                            {
                                // El número NO corresponde al DC correcto
                                // Calculamos el DC correcto y lo insertamos en LetraDigitoControl
                                resultado = CalculoCIFCorrecto(this.Numero.ToString(), "E", out numeroDC);
                                // The second call uses the whole Numero with type "E", which
                                // yields a letter A to J; a Numero of 10000000 or more makes it
                                // return false with an empty result, so DigitoControl ends up
                                // null.
                                letraDC = numeroDC;
                            }

                            if ((letraDC != null) && (letraDC != string.Empty))
                                this.DigitoControl = Convert.ToChar(letraDC);
                            else
                                this.DigitoControl = null;

                            return resultado;
                        }
                    }

                    // With no letter, the control letter is the number's remainder modulo 23
                    // looked up in the table below, e.g. 12345678 = 23 × 536768 + 14, so case 14
                    // gives "Z".
                    if (this.Letra == null)
                    {
                        // Subtracting cociente × 23 from the number leaves the remainder;
                        // Int32.Parse throws FormatException if Numero is empty or not numeric.
                        var cociente = Int32.Parse(this.Numero) / 23;
                        var multiplo = cociente * 23;

                        switch (Int32.Parse(this.Numero) - multiplo)
                        {
                            case 0: { letraDC = "T"; break; }
                            case 1: { letraDC = "R"; break; }
                            case 2: { letraDC = "W"; break; }
                            case 3: { letraDC = "A"; break; }
                            case 4: { letraDC = "G"; break; }
                            case 5: { letraDC = "M"; break; }
                            case 6: { letraDC = "Y"; break; }
                            case 7: { letraDC = "F"; break; }
                            case 8: { letraDC = "P"; break; }
                            case 9: { letraDC = "D"; break; }
                            case 10: { letraDC = "X"; break; }
                            case 11: { letraDC = "B"; break; }
                            case 12: { letraDC = "N"; break; }
                            case 13: { letraDC = "J"; break; }
                            case 14: { letraDC = "Z"; break; }
                            case 15: { letraDC = "S"; break; }
                            case 16: { letraDC = "Q"; break; }
                            case 17: { letraDC = "V"; break; }
                            case 18: { letraDC = "H"; break; }
                            case 19: { letraDC = "L"; break; }
                            case 20: { letraDC = "C"; break; }
                            case 21: { letraDC = "K"; break; }
                            case 22: { letraDC = "E"; break; }
                            default:
                                {
                                    letraDC = "";
                                    resultado = false;
                                    break;
                                }
                        }

                        if ((letraDC != null) && (letraDC != string.Empty))
                            this.DigitoControl = Convert.ToChar(letraDC);
                        else
                            this.DigitoControl = null;

                        return resultado;
                    }

                    // X uses the number as is, Y adds 10000000 and Z adds 20000000 before taking
                    // the remainder modulo 23, so a 7-digit number is read as if the letter were a
                    // leading 0, 1 or 2.
                    if ((this.Letra == 'X') || (this.Letra == 'Y') || (this.Letra == 'Z'))
                    {
                        Int32 digito = 0;
                        switch (this.Letra)
                        {
                            case 'X':
                                digito = Int32.Parse(this.Numero) % 23;
                                break;
                            case 'Y':
                                digito = (Int32.Parse(this.Numero) + 10000000) % 23;
                                break;
                            case 'Z':
                                digito = (Int32.Parse(this.Numero) + 20000000) % 23;
                                break;
                        }

                        // This table is indexed by remainder + 1 and maps to the same letters as
                        // the no-letter table, e.g. X with 1234567: 1234567 mod 23 = 19, case 20,
                        // "L"; Y with 1234567: 11234567 mod 23 = 10, case 11, "X".
                        switch (digito + 1)
                        {
                            case 1: { letraDC = "T"; break; }
                            case 2: { letraDC = "R"; break; }
                            case 3: { letraDC = "W"; break; }
                            case 4: { letraDC = "A"; break; }
                            case 5: { letraDC = "G"; break; }
                            case 6: { letraDC = "M"; break; }
                            case 7: { letraDC = "Y"; break; }
                            case 8: { letraDC = "F"; break; }
                            case 9: { letraDC = "P"; break; }
                            case 10: { letraDC = "D"; break; }
                            case 11: { letraDC = "X"; break; }
                            case 12: { letraDC = "B"; break; }
                            case 13: { letraDC = "N"; break; }
                            case 14: { letraDC = "J"; break; }
                            case 15: { letraDC = "Z"; break; }
                            case 16: { letraDC = "S"; break; }
                            case 17: { letraDC = "Q"; break; }
                            case 18: { letraDC = "V"; break; }
                            case 19: { letraDC = "H"; break; }
                            case 20: { letraDC = "L"; break; }
                            case 21: { letraDC = "C"; break; }
                            case 22: { letraDC = "K"; break; }
                            case 23: { letraDC = "E"; break; }
                            default:
                                {
                                    letraDC = "";
                                    resultado = false;
                                    break;
                                }
                        }

                        if ((letraDC != null) && (letraDC != string.Empty))
                            this.DigitoControl = Convert.ToChar(letraDC);
                        else
                            this.DigitoControl = null;

                        return resultado;
                    }
                }
            }

            catch (Exception)
            {
                throw;
            }
            // Reached only when Letra and Numero are both null; every other path returns inside a
            // branch or throws.
            return resultado;
        }

        /// <summary>
        /// Runs the same three computations as CalcularDC(), but the caller names the rule: "CIF"
        /// requires a letter other than X, Y or Z, "NIF" requires no letter, and "NIE" requires X,
        /// Y or Z. A matching branch stores DigitoControl and returns true even when the
        /// computation itself failed and left DigitoControl null; a mismatch returns false without
        /// touching DigitoControl. An unknown tipo, or both Letra and Numero null, returns true
        /// with nothing changed.
        /// </summary>
        public Boolean CalcularDC(String tipo)
        {
            Boolean resultado = true;
            try
            {
                String letraDC = String.Empty;
                String numeroDC = String.Empty;

                if ((this.Letra == null) && (this.Numero == null))
                {
                    letraDC = String.Empty;
                }
                else
                {
                    // The tipo match is exact and case-sensitive, so "cif" goes to default.
                    switch (tipo)
                    {
                        case "CIF":
                            {
                                if (this.Letra.HasValue && (this.Letra != 'X') && (this.Letra != 'Y') && (this.Letra != 'Z'))
                                {
                                    if ((letraDC == null) || (letraDC == ""))
                                    {
                                        // Cogemos los valores extraidos del CIF
                                        Int32 numeroCalc = Convert.ToInt32(this.Numero) / 10;
                                        letraDC = Convert.ToString(Convert.ToInt32(this.Numero) % 10);

                                        // Calculamos el DC correcto
                                        resultado = CalculoCIFCorrecto(numeroCalc.ToString(), "N", out numeroDC);

                                        if (numeroDC.ToString().Trim() == letraDC.ToString().Trim())
                                        {
                                            // El número corresponde al DC correcto. 
                                            letraDC = string.Empty;
                                        }
                                        else
                                        {
                                            // El número NO corresponde al DC correcto
                                            // Calculamos el DC correcto y lo insertamos en LetraDigitoControl
                                            resultado = CalculoCIFCorrecto(this.Numero.ToString(), "E", out numeroDC);
                                            letraDC = numeroDC;
                                        }

                                        if ((letraDC != null) && (letraDC != string.Empty))
                                            this.DigitoControl = Convert.ToChar(letraDC);
                                        else
                                            this.DigitoControl = null;

                                        return true;
                                    }
                                }
                                return false;
                            }
                        case "NIF":
                            {
                                if (this.Letra == null)
                                {
                                    var cociente = Int32.Parse(this.Numero) / 23;
                                    var multiplo = cociente * 23;

                                    switch (Int32.Parse(this.Numero) - multiplo)
                                    {
                                        case 0: { letraDC = "T"; break; }
                                        case 1: { letraDC = "R"; break; }
                                        case 2: { letraDC = "W"; break; }
                                        case 3: { letraDC = "A"; break; }
                                        case 4: { letraDC = "G"; break; }
                                        case 5: { letraDC = "M"; break; }
                                        case 6: { letraDC = "Y"; break; }
                                        case 7: { letraDC = "F"; break; }
                                        case 8: { letraDC = "P"; break; }
                                        case 9: { letraDC = "D"; break; }
                                        case 10: { letraDC = "X"; break; }
                                        case 11: { letraDC = "B"; break; }
                                        case 12: { letraDC = "N"; break; }
                                        case 13: { letraDC = "J"; break; }
                                        case 14: { letraDC = "Z"; break; }
                                        case 15: { letraDC = "S"; break; }
                                        case 16: { letraDC = "Q"; break; }
                                        case 17: { letraDC = "V"; break; }
                                        case 18: { letraDC = "H"; break; }
                                        case 19: { letraDC = "L"; break; }
                                        case 20: { letraDC = "C"; break; }
                                        case 21: { letraDC = "K"; break; }
                                        case 22: { letraDC = "E"; break; }
                                        default:
                                            {
                                                letraDC = "";
                                                resultado = false;
                                                break;
                                            }
                                    }

                                    if ((letraDC != null) && (letraDC != string.Empty))
                                        this.DigitoControl = Convert.ToChar(letraDC);
                                    else
                                        this.DigitoControl = null;

                                    return true;
                                }
                                return false;
                            }
                        case "NIE":
                            {
                                if ((this.Letra == 'X') || (this.Letra == 'Y') || (this.Letra == 'Z'))
                                {
                                    Int32 digito = 0;
                                    switch (this.Letra)
                                    {
                                        case 'X':
                                            digito = Int32.Parse(this.Numero) % 23;
                                            break;
                                        case 'Y':
                                            digito = (Int32.Parse(this.Numero) + 10000000) % 23;
                                            break;
                                        case 'Z':
                                            digito = (Int32.Parse(this.Numero) + 20000000) % 23;
                                            break;
                                    }

                                    switch (digito + 1)
                                    {
                                        case 1: { letraDC = "T"; break; }
                                        case 2: { letraDC = "R"; break; }
                                        case 3: { letraDC = "W"; break; }
                                        case 4: { letraDC = "A"; break; }
                                        case 5: { letraDC = "G"; break; }
                                        case 6: { letraDC = "M"; break; }
                                        case 7: { letraDC = "Y"; break; }
                                        case 8: { letraDC = "F"; break; }
                                        case 9: { letraDC = "P"; break; }
                                        case 10: { letraDC = "D"; break; }
                                        case 11: { letraDC = "X"; break; }
                                        case 12: { letraDC = "B"; break; }
                                        case 13: { letraDC = "N"; break; }
                                        case 14: { letraDC = "J"; break; }
                                        case 15: { letraDC = "Z"; break; }
                                        case 16: { letraDC = "S"; break; }
                                        case 17: { letraDC = "Q"; break; }
                                        case 18: { letraDC = "V"; break; }
                                        case 19: { letraDC = "H"; break; }
                                        case 20: { letraDC = "L"; break; }
                                        case 21: { letraDC = "C"; break; }
                                        case 22: { letraDC = "K"; break; }
                                        case 23: { letraDC = "E"; break; }
                                        default:
                                            {
                                                letraDC = "";
                                                resultado = false;
                                                break;
                                            }
                                    }

                                    if ((letraDC != null) && (letraDC != string.Empty))
                                        this.DigitoControl = Convert.ToChar(letraDC);
                                    else
                                        this.DigitoControl = null;

                                    return true;
                                }
                                return false;
                            }
                        default:
                            {
                                break;
                            }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            return resultado;
        }
        

        /// <summary>
        /// Dispatches on the current Letra, not on a parameter: A–H, J, N, P, Q, R, S, U, V and W
        /// go to CalcularLetraNIFCIF with sNumero, while K, L, M, any other letter and null leave
        /// the result false and sLetraDC empty.
        /// </summary>
        public Boolean CalculoCIFCorrecto(String sNumero, String sTipo, out String sLetraDC)
        {
            Boolean resultado = false;
            sLetraDC = String.Empty;

            switch (this.Letra)
            {
                case 'A':
                    {
                        resultado = CalcularLetraNIFCIF(this.Letra.ToString(), sNumero.ToString(), sTipo, out sLetraDC);
                        break;
                    }
                case 'B':
                    {
                        resultado = CalcularLetraNIFCIF(this.Letra.ToString(), sNumero.ToString(), sTipo, out sLetraDC);
                        break;
                    }
                case 'C':
                    {
                        resultado = CalcularLetraNIFCIF(this.Letra.ToString(), sNumero.ToString(), sTipo, out sLetraDC);
                        break;
                    }
                case 'D':
                    {
                        resultado = CalcularLetraNIFCIF(this.Letra.ToString(), sNumero.ToString(), sTipo, out sLetraDC);
                        break;
                    }
                case 'E':
                    {
                        resultado = CalcularLetraNIFCIF(this.Letra.ToString(), sNumero.ToString(), sTipo, out sLetraDC);
                        break;
                    }
                case 'F':
                    {
                        resultado = CalcularLetraNIFCIF(this.Letra.ToString(), sNumero.ToString(), sTipo, out sLetraDC);
                        break;
                    }
                case 'G':
                    {
                        resultado = CalcularLetraNIFCIF(this.Letra.ToString(), sNumero.ToString(), sTipo, out sLetraDC);
                        break;
                    }
                case 'H':
                    {
                        resultado = CalcularLetraNIFCIF(this.Letra.ToString(), sNumero.ToString(), sTipo, out sLetraDC);
                        break;
                    }
                case 'J':
                    {
                        resultado = CalcularLetraNIFCIF(this.Letra.ToString(), sNumero.ToString(), sTipo, out sLetraDC);
                        break;
                    }
                // K, L and M have no computation, so the caller gets false and an empty sLetraDC,
                // which CalcularDC turns into a null DigitoControl.
                case 'K':
                    {
                        break;
                    }
                case 'L':
                    {
                        break;
                    }
                case 'M':
                    {
                        break;
                    }
                case 'N':
                    {
                        resultado = CalcularLetraNIFCIF(this.Letra.ToString(), sNumero.ToString(), sTipo, out sLetraDC);
                        break;
                    }
                case 'P':
                    {
                        resultado = CalcularLetraNIFCIF(this.Letra.ToString(), sNumero.ToString(), sTipo, out sLetraDC);
                        break;
                    }
                case 'Q':
                    {
                        resultado = CalcularLetraNIFCIF(this.Letra.ToString(), sNumero.ToString(), sTipo, out sLetraDC);
                        break;
                    }

                case 'R':
                    {
                        resultado = CalcularLetraNIFCIF(this.Letra.ToString(), sNumero.ToString(), sTipo, out sLetraDC);
                        break;
                    }
                case 'S':
                    {
                        resultado = CalcularLetraNIFCIF(this.Letra.ToString(), sNumero.ToString(), sTipo, out sLetraDC);
                        break;
                    }
                case 'U':
                    {
                        resultado = CalcularLetraNIFCIF(this.Letra.ToString(), sNumero.ToString(), sTipo, out sLetraDC);
                        break;
                    }
                case 'V':
                    {
                        resultado = CalcularLetraNIFCIF(this.Letra.ToString(), sNumero.ToString(), sTipo, out sLetraDC);
                        break;
                    }
                case 'W':
                    {
                        resultado = CalcularLetraNIFCIF(this.Letra.ToString(), sNumero.ToString(), sTipo, out sLetraDC);
                        break;
                    }

            }

            return resultado;
        }

        /// <summary>
        /// Computes a weighted digit sum over a number of at most 7 digits; with sTipo "N" and
        /// letters A–H, J, U or V it yields a digit, otherwise a letter from A to J.
        /// </summary>
        private static Boolean CalcularLetraNIFCIF(String sLetra, String sNumero, String sTipo, out String sLetraDC)
        {
            sLetraDC = String.Empty;
            Boolean resultado = false;
            // Int32.Parse throws FormatException on non-numeric sNumero.
            var intNumeroCIF = Int32.Parse(sNumero);

            // A number of 10000000 or more has more than 7 digits, and the method returns false
            // with an empty sLetraDC.
            if (intNumeroCIF >= 10000000)
            {
                // Error de aplicacion o llamada.
                return false;
            }

            String nCIF = String.Empty;
            // Left-padding to 7 fixes the digit positions, e.g. 123 becomes "0000123".
            nCIF = intNumeroCIF.ToString().PadLeft(7, '0');
            Char[] nCIFArr = nCIF.ToCharArray();

            // Suma las posiciones de la cifra
            var sumaPares = Int32.Parse(nCIFArr[1].ToString()) + Int32.Parse(nCIFArr[3].ToString()) + Int32.Parse(nCIFArr[5].ToString());

            // Digits at positions 0, 2, 4 and 6 are doubled and, when the double has two digits,
            // replaced by the sum of those digits, e.g. 7 → 14 → 5; positions 1, 3 and 5 are added
            // as they are.
            var parte1 = 2 * Int32.Parse(nCIFArr[0].ToString());
            var parte2 = 2 * Int32.Parse(nCIFArr[2].ToString());
            var parte3 = 2 * Int32.Parse(nCIFArr[4].ToString());
            var parte4 = 2 * Int32.Parse(nCIFArr[6].ToString());

            var sumaImpares = 0;
            if (parte1 > 9)
            {
                sumaImpares = (parte1 / 10) + (parte1 % 10); // suma la cifra
            }
            else
            {
                sumaImpares = parte1;
            }

            if (parte2 > 9)
            {
                sumaImpares += (parte2 / 10) + (parte2 % 10); // suma la cifra
            }
            else
            {
                sumaImpares += parte2;
            }

            if (parte3 > 9)
            {
                sumaImpares += (parte3 / 10) + (parte3 % 10); // suma la cifra
            }
            else
            {
                sumaImpares += parte3;
            }

            if (parte4 > 9)
            {
                sumaImpares += (parte4 / 10) + (parte4 % 10); // suma la cifra
            }
            else
            {
                sumaImpares += parte4;
            }

            // For "1234567", positions 1, 3 and 5 give 2 + 4 + 6 = 12; the doubled positions give
            // 2, 6, 10 → 1 and 14 → 5, summing 14; the total is 26, its last digit 6, and the
            // control is 10 − 6 = 4. A last digit of 0 gives 10, which is folded to 0 below.
            var ultimoDigito = (sumaPares + sumaImpares) % 10;
            var digitoControl = 10 - ultimoDigito;

            if (digitoControl == 10)
            {
                digitoControl = 0;
            }
            // Comprobamos el tipo de control
            if ((sLetra == "A" || sLetra == "B" || sLetra == "C" ||
                sLetra == "D" || sLetra == "E" || sLetra == "F" ||
                sLetra == "G" || sLetra == "H" || sLetra == "J" ||
                sLetra == "U" || sLetra == "V") && sTipo == "N")
            {
                // Digit form, e.g. "4" for 'B' and 1234567.
                sLetraDC = digitoControl.ToString();
            }
            else
            {
                // Letter form indexes A to J by the control value, with 0 moved to 10 so it maps
                // to 'J'; e.g. 4 gives 'D'.
                if (digitoControl == 0)
                {
                    digitoControl = 10;
                }
                Char[] letrasControl = new Char[] { 'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I', 'J' };
                sLetraDC = letrasControl[digitoControl - 1].ToString();
            }
            resultado = true;
            return resultado;
        }

        /// <summary>
        /// Devuelve el CIF/NIF formateado con guiones
        /// </summary>
        public override String ToString()
        {
            // Builds the dashed form that Numero, Equals and GetHashCode all read, so the layout
            // chosen below defines equality and hashing.
            string result = string.Empty;

            // For a letter other than X, Y or Z the number is parsed (non-numeric text throws
            // FormatException, leading zeros are normalized) and padded to 7 digits before a
            // control character or to 8 without one, e.g. 'B', "1234567", 'D' → "B-1234567-D" and
            // 'B', "123" with no control → "B-00000123".
            if (letra.HasValue && ((letra.Value != 'X') && (letra.Value != 'Y') && (letra.Value != 'Z')) && !String.IsNullOrEmpty(numero))
            {
                if (digitoControl.HasValue)
                {
                    result = String.Format("{0}-{1}-{2}", Convert.ToString(letra), Int32.Parse(numero).ToString().PadLeft(7, '0'), Convert.ToString(digitoControl));
                }
                else
                {
                    result = String.Format("{0}-{1}", Convert.ToString(letra), Int32.Parse(numero).ToString().PadLeft(8, '0'));
                }
            }
            else if (!String.IsNullOrEmpty(numero))
            {
                // For X, Y, Z or no letter the text is padded without parsing, to 7 after X, Y or
                // Z and to 8 otherwise, e.g. 'X', "123", 'L' → "X-0000123-L" and no letter, "123",
                // 'Z' → "00000123-Z".
                if (letra.HasValue)
                    result = Convert.ToString(letra) + "-";

                if (letra.HasValue && ((letra.Value == 'X') || (letra.Value == 'Y') || letra.Value == 'Z'))
                    result += numero.PadLeft(7, '0');
                else
                    result += numero.PadLeft(8, '0');
                if (digitoControl.HasValue)
                    result += "-" + Convert.ToString(digitoControl);
            }
            else if (digitoControl.HasValue)
            {
                // With no number but a control character the middle segment is left empty, e.g.
                // "B--D" or "--D"; with no number and no control character the result is empty
                // even if a letter is set.
                if (letra.HasValue)
                    result = Convert.ToString(letra) + "--" + Convert.ToString(digitoControl);
                else
                    result += "--" + Convert.ToString(digitoControl);
            }

            return result;
        }


        /// <summary>
        /// Devuelve una cadena de texto al estilo de la representacion normal
        /// del CIF.
        /// </summary>
        public String ToStringSinGuiones()
        {
            // Example: 'B', "1234567", 'D' gives "B1234567D"; an empty number gives an empty
            // string even when a letter or control character is set.
            String result = String.Format("{0:0}{1:00000000}{2:0}", Convert.ToString(this.Letra), this.Numero, Convert.ToString(this.DigitoControl)).Trim();
            return FormateoCIFNIFNIE(result);
        }
        public String ToStringSinGuionesFormatoPATRSBEmpresas()
        {
            // Produces the same string as ToStringSinGuiones.
            String result = String.Format("{0:0}{1:00000000}{2:0}", Convert.ToString(this.Letra), this.Numero, Convert.ToString(this.DigitoControl)).Trim();
            return FormateoCIFNIFNIE(result);
        }
        public override Boolean Equals(Object obj)
        {
            // A null argument is handed to the base class; a non-CIF object is never equal.
            if (obj == null)
                return base.Equals(obj);

            if (!(obj is CIF))
                return false;
            else
                return Equals(obj as CIF);
        }

        /// <summary>
        /// Hashes the dashed form, so CIFs whose ToString outputs are identical get the same hash.
        /// </summary>
        public override Int32 GetHashCode()
        {
            return ToString().GetHashCode();
        }
        #region IEquatable<CIF>  Members

        public Boolean Equals(CIF other)
        {
            // The casts to Object make the null tests use reference comparison rather than the
            // overloaded operator below. Two CIFs are equal when their ToString forms match
            // ignoring case, e.g. 'B' with "01234567" and 'B' with "1234567", both with control
            // 'D', both print "B-1234567-D" and are equal.
            if (((Object)this != null) && ((Object)other != null))
                if (String.Compare(this.ToString(), other.ToString(), true) == 0)
                    return true;
            return false;
        }
        /// <summary>
        /// Object.Equals returns true for the same reference or two nulls, false when only one side
        /// is null, and otherwise calls the virtual Equals(Object) above.
        /// </summary>
        public static Boolean operator ==(CIF cif1, CIF cif2)
        {
            return Object.Equals(cif1, cif2);
        }

        public static Boolean operator !=(CIF cif1, CIF cif2)
        {
            return !Object.Equals(cif1, cif2);
        }

        #endregion

        #region IComparable Members

        /// <summary>
        /// Orders by letter first, with any letter after no letter, then by the raw numero field as
        /// text when the letters tie and both numbers are non-null, so "123" sorts after "0000123".
        /// Null sorts before every CIF; obj must be a CIF or null, because any other type leaves
        /// other null and reading other.Letra throws NullReferenceException.
        /// </summary>
        public Int32 CompareTo(Object obj)
        {
            CIF other = obj as CIF;
            Int32 result = 0;

            if (obj == null)
                return 1;
            else
            {
                if (letra.HasValue && other.Letra.HasValue)
                    result = letra.Value.CompareTo(other.Letra);
                if (letra.HasValue && !other.Letra.HasValue)
                    result = 1;
                if (!letra.HasValue && other.Letra.HasValue)
                    result = -1;
                if (result == 0 && numero != null && other.numero != null)
                    result = numero.CompareTo(other.numero);
                return result;
            }
        }

        #endregion

    }
}
