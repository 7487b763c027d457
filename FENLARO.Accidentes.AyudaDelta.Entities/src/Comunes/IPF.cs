using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones;


namespace FENLARO.Accidentes.AyudaDelta.Entities.Comunes
{
    /// <summary>
    /// Clase que agrupa las propiedades básicas de un IPF
    /// </summary>
    /// <remarks>
    /// Antes de ser mostrado en el editor del parte hay que comprobar la longuitud de la clave con una función que lo haga, ordinariamente estará junto a su tipo.
    /// </remarks>
    [Serializable]
    [DataContract]
    public class IPF : EntityBase
    {
        #region Propiedades - Servicio

        [DataMember]
        public int? TipoIPF
        {
            get { return tipoIPF; }
            set
            {
                if (value == tipoIPF) return;
                tipoIPF = value;
                // Reformatting runs on every change of type, so the key may be rewritten inside
                // this setter.
                IPFValido = DarFormatoIPF() == false ? EstadoValidacion.Invalido : EstadoValidacion.Valido; 

                RaisePropertyChanged("TipoIPF");
                RaisePropertyChanged("ClaveIPF");
                RaiseValidarPropertyChanged("TipoIPF");
                RaiseValidarPropertyChanged("ClaveIPF");
            }
        }

        [DataMember]
        public string ClaveIPF
        {
            get { return claveIPF; }
            set
            {
                if (value == claveIPF) return;
                claveIPF = value;
                // DarFormatoIPF may assign ClaveIPF again with the normalised key; the equality
                // check above stops that inner assignment from looping once the value is stable.
                IPFValido = DarFormatoIPF() == false ? EstadoValidacion.Invalido : EstadoValidacion.Valido; 

                RaisePropertyChanged("ClaveIPF");
                RaisePropertyChanged("TipoIPF");
                RaiseValidarPropertyChanged("ClaveIPF");
                RaiseValidarPropertyChanged("ClaveIPF");
                RaiseValidarPropertyChanged("TipoIPF");
            }
        }



        [DataMember]
        public EstadoValidacion IPFValido
        {
            get { return ipfValido; }
            set
            {
                if (value == ipfValido) return;

                ipfValido = value;
                
                RaisePropertyChanged("IPFValido");
                RaisePropertyChanged("ClaveIPF");

                RaiseValidarPropertyChanged("IPFValido");
                RaiseValidarPropertyChanged("ClaveIPF");
            }
        }

        [DataMember]
        public bool EsRequerido
        {
            get { return esRequerido; }
            set
            {
                if (value == esRequerido) return;

                esRequerido = value;
                RaisePropertyChanged("EsRequerido");
                RaiseValidarPropertyChanged("EsRequerido");
            }
        }

        [DataMember]
        public string MensajeErrorIPF
        {
            get { return mensajeErrorIPF; }
            set
            {
                if (value == mensajeErrorIPF) return;

                mensajeErrorIPF = value;
                RaisePropertyChanged("MensajeErrorIPF");
                RaiseValidarPropertyChanged("MensajeErrorIPF");
            }
        }


        #endregion

        #region Constructores

        public IPF()
        {
            // Starts as valid so an empty, untouched identity shows no "incorrect" message.
            IPFValido = EstadoValidacion.Valido;
            claveIPF = string.Empty;
            mensajeErrorIPF = string.Empty;
            EsRequerido = true;
        }

        /// <summary>
        /// Este constructor se utilizará en los casos en los que el IPF de un trabajador no sea requerido, por ejemplo, en los datos básicos de un parte de lesiones, en los datos del SAM Fenlaro, o en el formulario de actualización de IPF de un trabajador, entre otros.
        /// </summary>
        /// <param name="esRequerido">Indicar si el IPF del trabajador es un campo requerido o no</param> 
        public IPF(bool esRequerido)
        {

            IPFValido = EstadoValidacion.Valido;
            EsRequerido = esRequerido;
            claveIPF = string.Empty;
            mensajeErrorIPF = string.Empty;

        }

        #endregion

        #region Métodos

        /// <summary>
        /// Se crea un método ToString() de IPF para las llamadas con Prism
        /// </summary>
        /// <returns>Devuelve el IPF formateado para su visualización</returns>
        public override string ToString()
        {
            // Numeric format specifiers have no effect on a string key, so the key prints as
            // stored, without zero padding.
            return string.Format("{0:0}-{1:0000000000}", this.TipoIPF, this.ClaveIPF);
        }

        /// <summary>
        /// Devuelve el IPF formateado para su exportación a CSV
        /// </summary>
        public string ToStringFormatoCSV()
        {
            return string.Format("{0:0}-{1:000000000}", this.TipoIPF, this.ClaveIPF);
        }

        /// <summary>
        /// Método para dar el formato a la clave, hay que comprobar la longitud de la clave junto a su tipo para formatearla a la hora de llamar al SB
        /// </summary>
        /// <returns>Devuelve true si el IPF es correcto</returns>
        public bool DarFormatoIPF()
        {
            // True also when both type and key are empty, so a blank identity counts as valid; a
            // type with an empty key, or a key without a type, is invalid. Any exception yields
            // false.
            bool correcto = false;
            try
            {
                if (tipoIPF.HasValue && tipoIPF != 0 && !string.IsNullOrEmpty(claveIPF) && claveIPF.Trim().Length != 0)
                {
                    switch (tipoIPF)
                    {
                        case (int)Enumeraciones.TipoIPF.NIF:
                            if (ComprobarNIF())
                            {
                                correcto = true;
                            }
                            break;
                        case (int)Enumeraciones.TipoIPF.PAS:
                            // Passport numbers are only left-padded to 10 digits, e.g.
                            // "12345" becomes "0000012345"; no check digit is verified.
                            ClaveIPF = claveIPF.PadLeft(10, '0');
                            correcto = true;
                            break;
                        case (int)Enumeraciones.TipoIPF.NIE:
                            if (ComprobarNIE())
                            {
                                correcto = true;
                            }
                            break;
                    }
                }
                else
                {
                    if ((!tipoIPF.HasValue || tipoIPF == 0) && (string.IsNullOrEmpty(claveIPF) || claveIPF.Trim().Length == 0))
                    {
                        correcto = true;
                    }
                }
                return correcto;
            }
            catch
            {
                return false;
            }

        }

        /// <summary>
        /// Método para eliminar los ceros a la izquierda del numero de identificación de extranjero y obtener la letra para la comprobación del NIE.
        /// </summary>
        /// <returns>Devuelve true si el NIE es correcto</returns>
        public bool ComprobarNIE()
        {
            bool correcto = false;
            try
            {
                string restoCadena = string.Empty;
                string letra = string.Empty;
                string inicioCadena = string.Empty;
                // Padding then trimming zeros removes leading zeros, e.g. "00X1234567L" becomes
                // "X1234567L". An all-zero or empty result makes Substring throw and the method
                // return false. Upper case first, so a lowercase x, y or z prefix is recognised.
                string DniSinTLetra = claveIPF.ToUpper().PadLeft(10, '0');
                string letraDefinitiva = string.Empty;
                var expReg = new Regex(@"^[xX]\d{8}[a-zA-Z]$");
                var expReg2 = new Regex(@"^[YzZ]\d{7}[a-zA-Z]$");
                var expReg3 = new Regex(@"^[xX]\d{8}$");
                var expReg4 = new Regex(@"^[yYzZ]\d{7}$");


                var expUltimoMasPrimeroC = new Regex(@"\d[a-zA-Z]");
                var expCeroInicioEX = new Regex(@"^[xX]\d{7}[a-zA-Z]$"); ;
                var expCeroInicioSinEX = new Regex(@"^[xX]\d{7}$"); ;

                DniSinTLetra = DniSinTLetra.TrimStart(new char[] { '0' });

                // Without a leading X, Y or Z the key is treated as an X number, e.g. "1234567L"
                // becomes "X1234567L".
                if (DniSinTLetra.Substring(0, 1) != "X" && DniSinTLetra.Substring(0, 1) != "Y" && DniSinTLetra.Substring(0, 1) != "Z")
                {
                    if (expUltimoMasPrimeroC.IsMatch(DniSinTLetra))
                    {
                        letra = DniSinTLetra.Substring(DniSinTLetra.Length - 1, 1);
                        DniSinTLetra = DniSinTLetra.Remove(DniSinTLetra.Length - 1, 1);

                        // Short numbers are padded to 7 digits and longer ones to 8, so the result
                        // must match one of the X patterns tested below.
                        if (DniSinTLetra.Length < 8)
                        {
                            DniSinTLetra = "X" + DniSinTLetra.PadLeft(7, '0') + letra;
                        }
                        else
                        {
                            if (DniSinTLetra.Substring(0, 1) != "0")
                            {
                                DniSinTLetra = "X" + DniSinTLetra.PadLeft(8, '0') + letra;

                            }
                            else
                            {
                                return false;
                            }
                        }


                    }
                    else
                    {
                        if (DniSinTLetra.Length < 8)
                        {
                            DniSinTLetra = "X" + DniSinTLetra.PadLeft(7, '0') + letra;
                        }
                        else
                        {
                            if (DniSinTLetra.Substring(0, 1) != "0")
                            {
                                DniSinTLetra = "X" + DniSinTLetra.PadLeft(8, '0') + letra;
                            }
                            else
                            {
                                return false;
                            }
                        }

                    }

                }
                else
                {

                    if (expUltimoMasPrimeroC.IsMatch(DniSinTLetra))
                    {
                        restoCadena = DniSinTLetra.Substring(1);
                        inicioCadena = DniSinTLetra.Substring(0, 1);
                        letra = restoCadena.Substring(restoCadena.Length - 1, 1);
                        DniSinTLetra = restoCadena.Remove(restoCadena.Length - 1, 1);

                        if (inicioCadena == "X")
                        {
                            if (DniSinTLetra.Length > 7 && DniSinTLetra.Substring(0, 1) == "0")
                            {
                                DniSinTLetra = inicioCadena + DniSinTLetra.Substring(1).PadLeft(7, '0') + letra;
                            }
                            else if (DniSinTLetra.Length > 7 && DniSinTLetra.Substring(0, 1) != "0")
                            {
                                DniSinTLetra = inicioCadena + DniSinTLetra.PadLeft(8, '0') + letra;
                            }
                            else
                            {
                                DniSinTLetra = inicioCadena + DniSinTLetra.PadLeft(7, '0') + letra;
                            }
                        }
                        else
                        {
                            // A Y or Z number of 8 digits loses its leading zero to fit the
                            // 7-digit Y/Z pattern.
                            if (DniSinTLetra.Length == 8 && DniSinTLetra[0] == '0')
                            {
                                DniSinTLetra = inicioCadena + DniSinTLetra.Substring(1) + letra;
                            }
                            else
                            {
                                DniSinTLetra = inicioCadena + DniSinTLetra.PadLeft(7, '0') + letra;
                            }
                        }
                    }
                    else
                    {
                        inicioCadena = DniSinTLetra.Substring(0, 1);
                        restoCadena = DniSinTLetra.Substring(1);
                        if (inicioCadena == "X")
                        {
                            if (restoCadena.Length > 7 && restoCadena.Substring(0, 1) == "0")
                            {
                                DniSinTLetra = inicioCadena + restoCadena.Substring(1).PadLeft(7, '0') + letra;
                            }
                            else if (restoCadena.Length > 7 && restoCadena.Substring(0, 1) != "0")
                            {
                                DniSinTLetra = inicioCadena + restoCadena.PadLeft(8, '0') + letra;
                            }
                            else
                            {
                                DniSinTLetra = inicioCadena + restoCadena.PadLeft(7, '0') + letra;
                            }
                        }
                        else
                        {
                            if (restoCadena.Length == 8 && restoCadena[0] == '0')
                            {
                                DniSinTLetra = inicioCadena + restoCadena.Substring(1) + letra;
                            }
                            else
                            {
                                DniSinTLetra = inicioCadena + restoCadena.PadLeft(7, '0') + letra;
                            }
                        }
                    }


                }
                // A key without a final letter gets one computed from the digits after the prefix.
                if (expReg3.IsMatch(DniSinTLetra) || expCeroInicioSinEX.IsMatch(DniSinTLetra))
                {
                    DniSinTLetra += CalculoLetraNIF(DniSinTLetra.Substring(1, DniSinTLetra.Length - 1));
                }

                if (expReg4.IsMatch(DniSinTLetra))
                {
                    inicioCadena = DniSinTLetra.Substring(0, 1);
                    if (inicioCadena == "Y")
                        DniSinTLetra += CalculoLetraNIEconY(DniSinTLetra.Substring(1, DniSinTLetra.Length - 1));
                    else
                        DniSinTLetra += CalculoLetraNIEconZ(DniSinTLetra.Substring(1, DniSinTLetra.Length - 1));



                }

                // A wrong final letter is replaced by the computed one and still counts as
                // correct; only keys matching no pattern fail.
                if (expReg.IsMatch(DniSinTLetra) || expCeroInicioEX.IsMatch(DniSinTLetra))
                {
                    // X numbers use the plain NIF modulo-23 letter on the digits between prefix
                    // and letter.
                    letraDefinitiva = CalculoLetraNIF(DniSinTLetra.Substring(1, DniSinTLetra.Length - 2));

                    if (DniSinTLetra.Substring(DniSinTLetra.Length - 1, 1) == letraDefinitiva)
                    {
                        ClaveIPF = DniSinTLetra;
                    }
                    else
                    {
                        DniSinTLetra = DniSinTLetra.Substring(0, DniSinTLetra.Length - 1) + letraDefinitiva;
                        ClaveIPF = DniSinTLetra;
                    }
                    correcto = true;
                }
                else if (expReg2.IsMatch(DniSinTLetra))
                {
                    inicioCadena = DniSinTLetra.Substring(0, 1);
                    if (inicioCadena == "Y")
                    {
                        letraDefinitiva = CalculoLetraNIEconY(DniSinTLetra.Substring(1, DniSinTLetra.Length - 2));
                    }

                    else
                    {
                        letraDefinitiva = CalculoLetraNIEconZ(DniSinTLetra.Substring(1, DniSinTLetra.Length - 2));
                    }


                    if (DniSinTLetra.Substring(DniSinTLetra.Length - 1, 1) == letraDefinitiva)
                    {
                        ClaveIPF = DniSinTLetra;
                    }
                    else
                    {
                        DniSinTLetra = DniSinTLetra.Substring(0, DniSinTLetra.Length - 1) + letraDefinitiva;
                        ClaveIPF = DniSinTLetra;
                    }
                    correcto = true;
                }
                 
                return correcto;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Método para eliminar las "X" y los ceros a la izquierda del NIF y obtener la letra para la comprobación del NIF.
        /// </summary> 
        /// <returns>Devuelve true si el NIF es correcto</returns>
        public bool ComprobarNIF()
        {
            bool correcto = false;
            string DniSinTLetra = string.Empty;
            try
            {
                DniSinTLetra = claveIPF;
                int indice = DniSinTLetra.IndexOf("X");

                if (DniSinTLetra.IndexOf("X") >= 0)
                {
                    DniSinTLetra = DniSinTLetra.Remove(indice, 1);
                }
                string letraDefinitiva = string.Empty;
                var expReg1 = new Regex(@"\d{9}[a-zA-Z]");
                var expReg2 = new Regex(@"\d{10}");
                DniSinTLetra = DniSinTLetra.PadLeft(10, '0');

                if (expReg2.IsMatch(DniSinTLetra))
                    DniSinTLetra = DniSinTLetra.Substring(1, DniSinTLetra.Length - 1) + CalculoLetraNIF(DniSinTLetra);

                if (expReg1.IsMatch(DniSinTLetra))
                {
                    // The letter is computed over all nine digits, leading zero included; the zero
                    // does not change the value modulo 23.
                    letraDefinitiva = (CalculoLetraNIF(DniSinTLetra.Substring(0, DniSinTLetra.Length - 1))); //NIF sin la letra

                    if (DniSinTLetra.Substring(DniSinTLetra.Length - 1, 1) == letraDefinitiva) // NIF sin el primer 0 y con la letra
                    {
                        // Stores the key without the leading padding zero, i.e. 8 digits plus
                        // letter.
                        ClaveIPF = (DniSinTLetra.Substring(1));
                    }
                    else
                    {

                        // Here the backing field is written directly, so no change notice or
                        // revalidation is raised for the corrected letter.
                        claveIPF = (DniSinTLetra.Substring(1, DniSinTLetra.Length - 2) + letraDefinitiva);
                    }
                    correcto = true;
                }
                else
                {

                    return false;
                }

                return correcto;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Método para obtener la letra a través del DNI
        /// </summary>
        /// <param name="sDNI"></param>
        /// <returns>Devuelve la letra</returns>
        public string CalculoLetraNIF(string sDNI)
        {
            string letraNif = string.Empty;
            try
            {
                // Integer division then subtraction gives the remainder modulo 23, e.g. 12345678
                // leaves 14, the 15th letter. Non-numeric or overflowing input returns an empty
                // letter.
                int iNumDNI = int.Parse(sDNI) / 23;

                iNumDNI = iNumDNI * 23;

                iNumDNI = int.Parse(sDNI) - iNumDNI;

                letraNif = "TRWAGMYFPDXBNJZSQVHLCKEO".Substring(iNumDNI, 1);
            }
            catch (Exception)
            {
                letraNif = string.Empty;

            }

            return letraNif;
        }

        /// <summary>
        /// Método que obtiene la letra a partir de un NIE que empieza por Y
        /// </summary>
        /// <param name="sDNI"></param>
        /// <returns></returns>
        public static string CalculoLetraNIEconY(string sDNI)
        {
            string letraNie = string.Empty;
            try
            {
                int iNumNIE = int.Parse(sDNI);
                // The Y prefix counts as a leading 1 and Z as 2, so the number is offset by
                // 10000000 or 20000000 before taking modulo 23.
                int Resto = (10000000 + iNumNIE) % 23;

                letraNie = "TRWAGMYFPDXBNJZSQVHLCKEO".Substring(Resto, 1);
            }
            catch (Exception)
            {
                letraNie = string.Empty;

            }

            return letraNie;
        }

        /// <summary>
        ///  Método que obtiene la letra a partir de un NIE que empieza por Z
        /// </summary>
        /// <param name="sDNI"></param>
        /// <returns></returns>
        public static string CalculoLetraNIEconZ(string sDNI)
        {
            string letraNie = string.Empty;
            try
            {
                int iNumNIE = int.Parse(sDNI);
                int Resto = (20000000 + iNumNIE) % 23;

                letraNie = "TRWAGMYFPDXBNJZSQVHLCKEO".Substring(Resto, 1);
            }
            catch (Exception)
            {
                letraNie = string.Empty;

            }

            return letraNie;
        }


        /// <summary>
        /// Descompone la clave del IPF en letra inicial, número y letra final
        /// </summary>
        /// <returns></returns>
        public static string[] FormatearIPF(int? tipoIpf, string clave)
        {
            string letraInicial = string.Empty;
            string numero = string.Empty;
            string letraFinal = string.Empty;

            switch (tipoIpf)
            {
                case (int)Enumeraciones.TipoIPF.NIF:
                    letraInicial = null;
                    numero = clave.Substring((clave.Length - 9), 8).TrimStart(new char[] { '0' });
                    letraFinal = clave.Substring(clave.Length - 1, 1);
                    break;
                case (int)Enumeraciones.TipoIPF.NIE:
                    // An X NIE may carry 8 digits, e.g. "X12345678L": the key then ends in 10
                    // characters.
                    int largo = clave.Length > 9 && char.IsLetter(clave, clave.Length - 10) ? 10 : 9;
                    letraInicial = clave.Substring((clave.Length - largo), 1);
                    numero = clave.Substring((clave.Length - largo + 1), largo - 2).TrimStart(new char[] { '0' });
                    letraFinal = clave.Substring(clave.Length - 1, 1);
                    break;
                case (int)Enumeraciones.TipoIPF.PAS:
                    letraInicial = null;
                    numero = clave;
                    letraFinal = null;
                    break;
            }

            return new[] { letraInicial, numero, letraFinal };
        }
        #endregion

        #region Variables

        private bool esRequerido;
        private EstadoValidacion ipfValido;
        private int? tipoIPF;
        private string claveIPF;
        private string mensajeErrorIPF;

        #endregion

        #region Validaciones

        

        protected override IEnumerable<string> PropertyNames
        {

            get { return new[] { "TipoIPF", "ClaveIPF" }; }
        }

        protected override string GetValidationError(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName) || propertyName.Trim().Length == 0) return null;

            switch (propertyName)
            {
                case "TipoIPF":
                    // A key without a type is always an error, even when the identity is not
                    // required.
                    if ((!tipoIPF.HasValue || tipoIPF == 0) && !string.IsNullOrEmpty(ClaveIPF) && ClaveIPF.Trim().Length != 0) return "El tipo IPF es un dato requerido"; //Control para cuando se quite el tipo, pero se escriba una clave
                    if (EsRequerido && (!tipoIPF.HasValue || tipoIPF == 0)) return "El tipo IPF es un dato requerido"; //Control para cuando el campo sea requerido, pero el tipo se haya quitado
                    break;
                case "ClaveIPF":
                    if ((tipoIPF.HasValue && tipoIPF != 0) && (string.IsNullOrEmpty(ClaveIPF) || ClaveIPF.Trim().Length == 0)) return "El IPF es un dato requerido"; //Control para cuando se escriba un tipo y se quite la clave
                    if (EsRequerido && (string.IsNullOrEmpty(claveIPF) || claveIPF.Trim().Length == 0)) return "El IPF es un dato requerido"; //Control para cuando el campo sea requerido y la clave se haya quitado
                    // When invalid, an empty or null custom message falls back to the generic
                    // text; otherwise the custom one is shown.
                    if (IPFValido == EstadoValidacion.Invalido && string.IsNullOrEmpty(MensajeErrorIPF)) return "El IPF es un dato incorrecto"; 
                    if (IPFValido == EstadoValidacion.Invalido && MensajeErrorIPF != null) return mensajeErrorIPF;
                    break;
            }
            return string.Empty;
        }

        #endregion
    }
}
