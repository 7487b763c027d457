/*
 * Entity holding a number in three nullable integer parts (Provincia, Secuencia, DigitoControl)
 * that can be parsed from a 12-character string and printed with slashes, without them, or
 * zero-filled. Setters act only on a real change, then raise PropertyChanged and the validation
 * notification from EntityBase. Equality, hashing and the == and != operators all go through
 * ToString, while CompareTo works part by part, so the two can disagree when a part is null.
 */
using System;
using System.Runtime.Serialization;

namespace FENLARO.Accidentes.AyudaDelta.Entities.Comunes
{
    [Serializable]
    [DataContract]
    public class NumeroAFSS : EntityBase, IEquatable<NumeroAFSS>, IComparable
    {
        #region Atributos
        private int? provincia;
        private int? secuencia;
        private int? digitoControl;
        #endregion

        #region Propiedades
        [DataMember]
        public int? Provincia
        {
            get { return provincia; }
            set
            {
                if (Nullable.Equals(value, provincia)) return;
                provincia = value;
                RaisePropertyChanged("Provincia");
                RaiseValidarPropertyChanged("Provincia");
            }
        }
        [DataMember]
        public int? Secuencia
        {
            get { return secuencia; }
            set
            {
                if (Nullable.Equals(value, secuencia)) return;
                secuencia = value;
                RaisePropertyChanged("Secuencia");
                RaiseValidarPropertyChanged("Secuencia");
            }
        }
        [DataMember]
        public int? DigitoControl
        {
            get { return digitoControl; }
            set
            {
                if (Nullable.Equals(value, digitoControl)) return;
                digitoControl = value;
                RaisePropertyChanged("DigitoControl");
                RaiseValidarPropertyChanged("DigitoControl");
            }
        }
        #endregion

        #region Construtores
        public NumeroAFSS()
            : base()
        { }
        /// <summary>
        /// Reads fixed positions: characters 0-1 go to Provincia, 2-9 to Secuencia and 10-11 to
        /// DigitoControl, so "281234567801" gives 28, 12345678 and 1. Shorter or non-numeric text
        /// makes Substring or Convert throw; null or empty leaves every part null.
        /// </summary>
        public NumeroAFSS(string numeroAFSS)
            : base()
        {
            if (!string.IsNullOrEmpty(numeroAFSS))
            {
                provincia = Convert.ToInt16(numeroAFSS.Substring(0, 2));
                secuencia = Convert.ToInt32(numeroAFSS.Substring(2, 8));
                digitoControl = Convert.ToInt16(numeroAFSS.Substring(10, 2));
            }
        }
        #endregion

        #region Métodos
        public bool EstaIncompleto()
        {
            if ((provincia == null || secuencia == null) || digitoControl == null) return true;

            return false;
        }
        /// <summary>
        /// A null part formats as nothing, so Provincia 28 with no Secuencia and DigitoControl 5
        /// prints "28//05".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0:00}/{1:00000000}/{2:00}", Provincia, Secuencia, DigitoControl);
        }
        public string ToStringSinBarras()
        {
            return string.Format("{0:00}{1:00000000}{2:00}", Provincia, Secuencia, DigitoControl);
        }
        /// <summary>
        /// Unlike ToString, this fills each missing part with zeros once any part is set, so only
        /// Provincia 5 gives "050000000000"; all three null gives the empty string.
        /// </summary>
        public string ToStringConCeros()
        {
            string cadena = "";

            if (Provincia == null && Secuencia == null && DigitoControl == null)
                cadena = string.Empty;
            else
            {
                if (Provincia != null)
                    cadena = Provincia.ToString().PadLeft(2, '0');
                else
                    cadena = "00";

                if (secuencia != null)
                    cadena += Secuencia.ToString().PadLeft(8, '0');
                else
                    cadena += "00000000";

                if (DigitoControl != null)
                    cadena += DigitoControl.ToString().PadLeft(2, '0');
                else
                    cadena += "00";
            }
            return cadena;
        }
        #endregion
        #region "Implementación de la interfaz IEquatable"
        public override bool Equals(Object obj)
        {
            if (obj == null) return base.Equals(obj);

            if (!(obj is NumeroAFSS))
                return false;
            else
                return Equals(obj as NumeroAFSS);
        }
        /// <summary>
        /// Equal numbers hash alike because the hash comes from the formatted text, but the hash
        /// changes with any part, so an instance must not be modified while it is a key in a hashed
        /// collection.
        /// </summary>
        public override int GetHashCode()
        {
            return this.ToString().GetHashCode();
        }
        /// <summary>
        /// Two numbers match only when each part is null on both sides or holds the same value on
        /// both sides, since null prints as nothing and 0 prints as "00".
        /// </summary>
        public bool Equals(NumeroAFSS other)
        {
            if (this != null && other != null)
                if (String.Compare(this.ToString(), other.ToString(), true) == 0) return true;

            return false;
        }
        /// <summary>
        /// Object.Equals returns true for two nulls and false for a single null before calling
        /// Equals, so these operators never dereference null.
        /// </summary>
        public static bool operator ==(NumeroAFSS item1, NumeroAFSS item2)
        {
            return Object.Equals(item1, item2);
        }
        public static bool operator !=(NumeroAFSS item1, NumeroAFSS item2)
        {
            return !Object.Equals(item1, item2);
        }
        #endregion

        #region "Implementación de la interfaz IComparable"
        /// <summary>
        /// Orders by Provincia, then Secuencia, then DigitoControl, comparing a part only when both
        /// sides have it and otherwise counting it as equal. So 28/null/05 against 28/00000001/03
        /// falls through to DigitoControl and returns a positive value. A null obj sorts after this
        /// instance.
        /// </summary>
        public int CompareTo(object obj)
        {
            NumeroAFSS item = obj as NumeroAFSS;
            int BaseComparacion = 0;
            if (obj == null)
                return 1;

            if ((Provincia != null) && (item.Provincia != null))
                BaseComparacion = Provincia.Value.CompareTo(item.Provincia);

            if ((BaseComparacion == 0) && (Secuencia != null) && (item.Secuencia != null))
                BaseComparacion = Secuencia.Value.CompareTo(item.Secuencia);

            if ((BaseComparacion == 0) && (DigitoControl != null) && (item.DigitoControl != null))
                BaseComparacion = DigitoControl.Value.CompareTo(item.DigitoControl);

            return BaseComparacion;
        }
        #endregion
    }
}
