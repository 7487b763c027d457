using System;
using System.Runtime.Serialization;

namespace FENLARO.Accidentes.AyudaDelta.Entities.Comunes
{
    /// <summary>
    /// Contribution account code split into province, sequence and control parts, each nullable so
    /// a partly typed code can be held. Equality, hashing and ordering all work on the part values,
    /// not on identity.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CCC : EntityBaseSimple, IEquatable<CCC>, IComparable
    {
        #region Private Fields
        private int? provincia;
        private int? secuencia;
        private int? control;
        #endregion

        #region Public Properties
        /// <summary>
        /// Propiedad que obtiene o establece la provinvia del CCC
        /// </summary>
        [DataMember]
        public int? Provincia
        {
            get { return provincia; }
            set
            {
                // Skips the notification when the value is unchanged, so bindings are not
                // refreshed needlessly.
                if (value == provincia) return;
                provincia = value;
                RaisePropertyChanged("Provincia");
            }
        }

        /// <summary>
        /// Propiedad que obtiene o establece la secuencia del CCC
        /// </summary>
        [DataMember]
        public int? Secuencia
        {
            get { return secuencia; }
            set
            {
                if (value == secuencia) return;
                secuencia = value;
                RaisePropertyChanged("Secuencia");
            }
        }

        /// <summary>
        /// Propiedad que obtiene o establece el control del CCC
        /// </summary>
        [DataMember]
        public int? Control
        {
            get { return control; }
            set
            {
                if (value == control) return;
                control = value;
                RaisePropertyChanged("Control");
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        ///Comprueba si el CCC está incompleto
        /// </summary>
        /// <returns>True si está incompleto, false en caso contrario</returns>
        public bool EstaIncompleto()
        {
            // Any missing part makes the code incomplete; a zero value still counts as present.
            if (!this.Provincia.HasValue || !this.Secuencia.HasValue || !this.Control.HasValue) { return true; }
            else return false;
        }

        /// <summary>
        /// Obtiene el CCC en formato 00/0000000/00
        /// </summary>
        /// <returns>el ccc concatenado</returns>
        public override string ToString()
        {
            // A missing part formats as an empty section, e.g. Provincia 8 with the rest null
            // gives "08//". With all three set, 8, 12345 and 7 give "08/0012345/07".
            return String.Format("{0:00}/{1:0000000}/{2:00}", Provincia, Secuencia, Control);
        }

        /// <summary>
        /// Obtiene el CCC en formato 00000000000(sin barras)
        /// </summary>
        /// <returns>ccc concatenado sin barras</returns>
        public string ToStringSinBarras()
        {
            // All three parts are needed; otherwise an empty string is returned rather than a
            // partial code.
            if (Provincia.HasValue && Secuencia.HasValue && Control.HasValue)
            {
                return String.Format("{0:00}{1:0000000}{2:00}", Provincia, Secuencia, Control);
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Obtiene el CCC en formato 00000000000(sin barras) y rellenando a 0 por delante si hubiese algún valor vacío.
        /// </summary>
        /// <returns>ccc concatenado sin barras y sin datos vacíos (rellenos a 0)</returns>
        public string ToStringConCeros()
        {
            // Unlike ToStringSinBarras, a missing part is filled with zeros, e.g. Provincia 8,
            // Secuencia null, Control 7 gives "08000000007". Only when all three are missing is
            // the result empty. PadLeft never truncates, so a part wider than its slot lengthens
            // the result.
            string ccc = "";
            if (!Provincia.HasValue && !Secuencia.HasValue && !Control.HasValue) ccc = String.Empty;
            else
            {
                if (Provincia.HasValue) ccc = Provincia.ToString().PadLeft(2, '0');
                else ccc = "00";
                if (secuencia.HasValue) ccc += Secuencia.ToString().PadLeft(7, '0');
                else ccc += "0000000";
                if (Control.HasValue) ccc += Control.ToString().PadLeft(2, '0');
                else ccc += "00";

            }
            return ccc;
        }
        #endregion

        # region Overrides (Equals, GetHashCode)

        /// <summary>
        /// Determina si un objeto especificado es igual al objeto actual.
        /// </summary>
        /// <param name="obj">El objeto que se va a comparar con el objeto actual. </param>
        /// <returns>True si el objeto especificado equivale al objeto actual; en caso contrario, false.</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return base.Equals(obj);

            if (!(obj is CCC))
                return false;

            return Equals(obj as CCC);
        }

        /// <summary>
        /// Sirve como una función hash predeterminada.
        /// </summary>
        /// <returns> Un código hash para el objeto actual. </returns>
        public override int GetHashCode()
        {
            // Hashes the same formatted text that Equals compares, so equal codes get equal hash
            // codes.
            return ToString().GetHashCode();
        }
        #endregion

        #region Equals(CCC other). implements IEquatable<CCC>
        /// <summary>
        /// Determina que dos CCC son iguales por su valor.
        /// </summary>
        /// <param name="other">El CCC a comparar</param>
        /// <returns>True si son iguales, falso en caso contrario</returns>
        public bool Equals(CCC other)
        {
            // Equality is on the formatted text, so two codes with all parts missing are equal,
            // both being "//".
            if (this != null && other != null)
                if (String.Compare(ToString(), other.ToString(), true) == 0)
                    return true;

            return false;
        }

        /// <summary>
        /// object.Equals checks identity and null before calling the overridden Equals, so
        /// comparing with null here never recurses.
        /// </summary>
        public static bool operator == (CCC ccc1, CCC ccc2) 
        { 
            return object.Equals(ccc1, ccc2); 
        }

        public static bool operator != (CCC ccc1, CCC ccc2) 
        { 
            return !object.Equals(ccc1, ccc2); 
        }
        #endregion

        #region CompareTo(Object obj) . Implements IComparable

        /// <summary>
        /// Comparador de CCC
        /// </summary>
        /// <returns>-1 si es menor, 1 si es mayor y 0 si son iguales</returns>
        public int CompareTo(object obj)
        {
            // Parts compare in order province, sequence, control. A level is skipped when either
            // side lacks that part, so a missing part counts as equal. A null argument sorts this
            // code after it.
            CCC cccCompare = obj as CCC;
            int result = 0;
            if (obj == null) return 1;
         
            if (this.Provincia.HasValue && cccCompare.Provincia.HasValue) result = this.Provincia.Value.CompareTo(cccCompare.Provincia);
  

            if (result == 0 && this.Secuencia.HasValue && cccCompare.Secuencia.HasValue) result = this.Secuencia.Value.CompareTo(cccCompare.Secuencia);


            if (result == 0  && this.Control.HasValue && cccCompare.Control.HasValue) result = this.Control.Value.CompareTo(cccCompare.Control);
    
            return result;
        }
        #endregion

        # region Métodos de validación

        /// <summary>
        /// Realiza una validación de un CCC dado.
        /// </summary>
        /// <param name="prv">La provincia del CCC</param>
        /// <param name="sec"> La secuencia del CCC</param>
        /// <param name="ctrl">El control del CCC</param>
        /// <returns>True si es correcto, false en caso contrario</returns>
        public static bool ValidarCCC(int? prv, int? sec, int? ctrl)
        {           
            // The control must equal the combined province and sequence number modulo 97. Example:
            // prv 1, sec 5 gives 1 * 1000000 + 5 = 1000005, and 1000005 % 97 = 32, so control 32
            // is accepted.
            long concatenado = 0;
            long restoAux = 0;
            try
            {
                // Null parts, or a province or sequence of zero or below, fail without computing.
                if (prv != null && sec != null && ctrl != null && prv > 0 && sec > 0)
                {
                    if (sec < 1000000)
                    {
                        concatenado = sec.Value + prv.Value * (1000000);
                    }
                    // Sequences without a leading zero use a ten-million multiplier instead of one
                    // million.
                    if (sec >= 1000000)
                    {
                        concatenado = sec.Value + prv.Value * (10000000);
                    }
                    restoAux = concatenado % 97;

                    if (restoAux == ctrl)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Realiza una validación de un CCC dado en string.
        /// </summary>
        /// <param name="ccc">El número del CCC</param>
        /// <returns>True si es correcto, false en caso contrario</returns>
        public static bool ValidarCCCAyudaDelta(String ccc)
        {
            // Expects exactly eleven characters: two of province, seven of sequence, two of
            // control. A null string throws NullReferenceException; non-numeric text throws
            // FormatException from double.Parse.
            try
            {
                if (ccc.Length != 11) return false;
                string sliceCCC = "";
                String provincia = ccc.Substring(0, 2);
                String secuencia = ccc.Substring(2, 7);
                String digitoControl = ccc.Substring(9, 2);

                // A leading zero in the sequence is dropped before the remainder is taken.
                // Example: "01000000532" gives slice "01000005" = 1000005, whose remainder by 97
                // is 32, matching its control digits.
                if (ccc.Substring(2, 1) == "0") //la secuencia es de 7 digitos
                    sliceCCC = ccc.Substring(0, 2) + ccc.Substring(3, 6);
                else  //la secuencia es de 8 digitos
                    sliceCCC = ccc.Substring(0, 9);

                double dProvincia = double.Parse(provincia);
                double dSecuencia = double.Parse(secuencia);
                double dDigitoControl = double.Parse(digitoControl);
                double dSliceCCC = double.Parse(sliceCCC);

                double resto = dSliceCCC % 97;
                // multiplo becomes the largest multiple of 97 not above the slice, so slice minus
                // multiplo is the remainder compared with the control.
                double multiplo = (dSliceCCC - resto) / 97;
                multiplo = multiplo * 97;

                // A zero province or sequence is rejected even when the remainder matches.
                if (dProvincia == 0) { return false; }
                else if (dSecuencia == 0) { return false; }
                else if (!(dSliceCCC - multiplo == dDigitoControl)) { return false; }

                return true;

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Builds a CCC from an eleven-character string split 2/7/2. Null, empty or any other
        /// length returns null, not an empty CCC; non-numeric parts throw FormatException from
        /// Convert.ToInt32.
        /// </summary>
        public static CCC StringToCCC(string cadenaccc)
        {
            CCC ccc = new CCC();
            if (!string.IsNullOrEmpty(cadenaccc))
            {
                if (cadenaccc.Length == 11)
                {
                    ccc.Provincia = Convert.ToInt32(cadenaccc.Substring(0, 2));
                    ccc.Secuencia = Convert.ToInt32(cadenaccc.Substring(2, 7));
                    ccc.Control = Convert.ToInt32(cadenaccc.Substring(9, 2));
                    return ccc;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }
        #endregion
    }
}
