/*
 * Adds to the NumeroAFSS base an emptiness test and a check-digit computation: the remainder
 * modulo 97 of Provincia followed by Secuencia, or null unless both are set.
 */
using System;

namespace FENLARO.Accidentes.AyudaDelta.Entities.Comunes
{
    [Serializable()]
    [System.Runtime.Serialization.DataContract]
    public class NAFSS : NumeroAFSS
    {
        public NAFSS() : base() { }

        public NAFSS(string numeroAFSS) : base(numeroAFSS) { }

        public bool EstaVacio()
        {
            return !this.Provincia.HasValue && !this.Secuencia.HasValue && !this.DigitoControl.HasValue;
        }

        public int? DigitoControlCalculado()
        {
            long? n01 = 0;
            double? n02 = 0;
            if (Provincia.HasValue && Secuencia.HasValue)
            {
                // Short sequences are padded to seven digits by appending zeros to Provincia:
                // Provincia 28 and Secuencia 1234567 give 281234567, and 281234567 % 97 = 42.
                if (Secuencia < 10000000)
                {
                    n01 = long.Parse(Provincia + "0000000") + Secuencia;
                    n01 = n01 % 97;
                    return (int)n01.Value;
                }
                else
                {
                    // This is Provincia * 10^8 + Secuencia, computed in integers, before
                    // the modulo.
                    n02 = (Provincia * 100000000L + Secuencia) % 97;
                    return (int)n02.Value;
                }
            }
            else
            {
                return null;
            }
        }
    }
}
