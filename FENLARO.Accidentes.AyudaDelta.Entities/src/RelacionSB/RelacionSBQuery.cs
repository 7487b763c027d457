/*
 * Carries a set of optional criteria over accident relations: company name and CIF, CCC, month,
 * year, NAF, state, insurer, printed flag, and remittance date, code and format. Each setter
 * ignores a value equal to the current one, then raises a change notification followed by a
 * validation notification. GetValidationError is not overridden here, so validation messages come
 * from the inherited implementation.
 */
using FENLARO.Accidentes.AyudaDelta.Entities.CodigoDescripcion;
using FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace FENLARO.Accidentes.AyudaDelta.Entities.RelacionSB
{
    [Serializable, DataContract]
    public class RelacionSBQuery : Comunes.EntityBase
    {
        string razonSocial;
        [DataMember]
        public string RazonSocial
        {
            get { return razonSocial; }
            set
            {
                if (value == razonSocial) return;
                razonSocial = value;
                RaisePropertyChanged("RazonSocial");
                RaiseValidarPropertyChanged("RazonSocial");
            }
        }

        Comunes.CIF cIFEmpresa;
        [DataMember]
        public Comunes.CIF CIFEmpresa
        {
            get { return cIFEmpresa; }
            set
            {
                if (value == cIFEmpresa) return;
                cIFEmpresa = value;
                RaisePropertyChanged("CIFEmpresa");
                RaiseValidarPropertyChanged("CIFEmpresa");
            }
        }

        Comunes.CCC ccc;
        [DataMember]
        public Comunes.CCC Ccc
        {
            get { return ccc; }
            set
            {
                if (value == ccc) return;
                ccc = value;
                RaisePropertyChanged("Ccc");
                RaiseValidarPropertyChanged("Ccc");
            }
        }

        /// <summary>
        /// Nothing here checks the range, so a month of 13 or a negative year is stored as given.
        /// </summary>
        int? mes;
        [DataMember]
        public int? Mes
        {
            get { return mes; }
            set
            {
                if (value == mes) return;
                mes = value;
                RaisePropertyChanged("Mes");
                RaiseValidarPropertyChanged("Mes");
            }
        }

        int? anio;
        [DataMember]
        public int? Anio
        {
            get { return anio; }
            set
            {
                if (value == anio) return;
                anio = value;
                RaisePropertyChanged("Anio");
                RaiseValidarPropertyChanged("Anio");
            }
        }


        Comunes.NAFSS naff;
        [DataMember]
        public Comunes.NAFSS Naff
        {
            get { return naff; }
            set
            {
                if (value == naff) return;
                naff = value;
                RaisePropertyChanged("Naff");
                RaiseValidarPropertyChanged("Naff");
            }
        }

        string estado;
        [DataMember]
        public string Estado
        {
            get { return estado; }
            set
            {
                if (value == estado) return;
                estado = value;
                RaisePropertyChanged("Estado");
                RaiseValidarPropertyChanged("Estado");
            }
        }

        /// <summary>
        /// The constructor types this object to the MUTUAS catalogue; a setter call replaces the
        /// whole object, not just its code.
        /// </summary>
        CodigoDescripcionDetail mutua;
        [DataMember]
        public CodigoDescripcionDetail Mutua
        {
            get { return mutua; }
            set
            {
                if (value == mutua) return;
                mutua = value;
                RaisePropertyChanged("Mutua");
                RaiseValidarPropertyChanged("Mutua");
            }
        }


        /// <summary>
        /// Being nullable, this criterion has a third state besides true and false. With the lifted
        /// ==, setting null over null is ignored, while null against false counts as a change.
        /// </summary>
        bool? impreso;
        [DataMember]
        public bool? Impreso
        {
            get { return impreso; }
            set
            {
                if (value == impreso) return;
                impreso = value;
                RaisePropertyChanged("Impreso");
                RaiseValidarPropertyChanged("Impreso");
            }
        }


        DateTime? fechaRemesa;
        [DataMember]
        public DateTime? FechaRemesa
        {
            get { return fechaRemesa; }
            set
            {
                if (value == fechaRemesa) return;
                fechaRemesa = value;
                RaisePropertyChanged("FechaRemesa");
                RaiseValidarPropertyChanged("FechaRemesa");
            }
        }

        string codigoRemesa;
        [DataMember]
        public string CodigoRemesa
        {
            get { return codigoRemesa; }
            set
            {
                if (value == codigoRemesa) return;
                codigoRemesa = value;
                RaisePropertyChanged("CodigoRemesa");
                RaiseValidarPropertyChanged("CodigoRemesa");
            }
        }

        string formatoRemesa;
        [DataMember]
        public string FormatoRemesa
        {
            get { return formatoRemesa; }
            set
            {
                if (value == formatoRemesa) return;
                formatoRemesa = value;
                RaisePropertyChanged("FormatoRemesa");
                RaiseValidarPropertyChanged("FormatoRemesa");
            }
        }








        /// <summary>
        /// Creating these four objects up front means their inner members can be read without a
        /// null check. RazonSocial, Estado, CodigoRemesa, FormatoRemesa and the nullable values
        /// have no such default and start null.
        /// </summary>
        public RelacionSBQuery()
        {
            mutua = new CodigoDescripcionDetail(TiposCodigoDescripcion.MUTUAS);
            cIFEmpresa = new Comunes.CIF();
            ccc = new Comunes.CCC();
            naff = new Comunes.NAFSS();
        }

        /// <summary>
        /// The list names Apellido1, Apellido2, Nombre, Ipf and FechaAccidente, which this class
        /// does not declare. It leaves out RazonSocial, CIFEmpresa, Mes, Anio and Naff, which it
        /// does declare.
        /// </summary>
        protected override IEnumerable<string> PropertyNames
        {
            get
            {
                yield return "Apellido1";
                yield return "Apellido2";
                yield return "Nombre";
                yield return "Ipf";
                yield return "FechaAccidente";
                yield return "Ccc";
                yield return "Estado";
                yield return "Mutua";
                yield return "Impreso";
                yield return "CodigoRemesa";
                yield return "FechaRemesa";
                yield return "FormatoRemesa";
            }
        }


    }
}
