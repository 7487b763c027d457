/*
 * Holds the full editing state of one accident relation: company and work-centre data, the
 * signer's details, the insurer and the injured workers, added to inherited fields such as Mes,
 * Anio, Plantilla and FormatoRemesa. Most setters ignore a value equal to the current one, then
 * raise a change notification and a validation notification. GetValidationError checks no values
 * itself; it only reports messages already stored per property in ListaMensajesErrorEnPropiedades.
 * Clonar builds a copy through the same setters, cloning code-description values and workers but
 * sharing the CIF, CCC and NAF objects.
 */
using FENLARO.Accidentes.AyudaDelta.Entities.CodigoDescripcion;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using FENLARO.Accidentes.AyudaDelta.Entities.Empresas;
using FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace FENLARO.Accidentes.AyudaDelta.Entities.RelacionSB
{
    [Serializable, DataContract]
    public class RelacionSBDetail : RelacionSBSnapshot
    {
        CIF cIFEmpresa = null;
        string razonSocial = null;
        CCC cccCentro = null;
        NAFSS naffCentro = null;
        CodigoDescripcionDetail provincia = null;
        CodigoDescripcionDetail municipio = null;
        string desCNAE = null;
        CodigoDescripcionDetail codigoCNAE = null;
        /// <summary>
        /// Nothing in this class reads these three flags, and Clonar does not copy them, so a clone
        /// starts with all three false.
        /// </summary>
        bool guardarRemesar = false;
        bool crearEmpresa = false;
        bool modificarEmpresa = false;
        EmpresaDetail datosEmpresa = null;
        string nombreCompleto = null;
        string enCalidad = null;
        string lugarExpedicion = null;
        DateTime? fechaExpedicion = null;
        CodigoDescripcionDetail mutua =null;
        BindingList<TrabajadorSB> accidentados = null;

        /// <summary>
        /// Each code-description field gets an empty value tied to its catalogue type, and the CIF,
        /// NAF and worker list get empty objects, so their members can be read without a null
        /// check; CccCentro, DatosEmpresa and the string fields still start null.
        /// </summary>
        public RelacionSBDetail()
        {
            cIFEmpresa = new CIF();
            naffCentro = new NAFSS();

            provincia = new CodigoDescripcionDetail(TiposCodigoDescripcion.PROVINCIAS);
            municipio = new CodigoDescripcionDetail(TiposCodigoDescripcion.MUNICIPIOS);

            codigoCNAE = new CodigoDescripcionDetail(TiposCodigoDescripcion.CNAEE);

            mutua = new CodigoDescripcionDetail(TiposCodigoDescripcion.MUTUAS);

            accidentados = new BindingList<TrabajadorSB>();
        }


        [DataMember]
        public bool GuardarRemesar
        {
            get { return guardarRemesar; }
            set
            {
                // The early return keeps an unchanged value from raising any notification. Every
                // setter here that raises both notifications raises the change notice before the
                // validation notice.
                if (value == guardarRemesar) return;
                guardarRemesar = value;
                RaisePropertyChanged("GuardarRemesar");
                RaiseValidarPropertyChanged("GuardarRemesar");
            }

        }

        [DataMember]
        public bool CrearEmpresa
        {
            get { return crearEmpresa; }
            set
            {
                if (value == crearEmpresa) return;
                crearEmpresa = value;
                RaisePropertyChanged("CrearEmpresa");
                RaiseValidarPropertyChanged("CrearEmpresa");
            }

        }

        [DataMember]
        public bool ModificarEmpresa
        {
            get { return modificarEmpresa; }
            set
            {
                if (value == modificarEmpresa) return;
                modificarEmpresa = value;
                RaisePropertyChanged("ModificarEmpresa");
                RaiseValidarPropertyChanged("ModificarEmpresa");
            }

        }

        [DataMember]
        public EmpresaDetail DatosEmpresa
        {
            get { return datosEmpresa; }
            set
            {
                // Unlike the other setters, this one raises no notification at all, and
                // DatosEmpresa is not in PropertyNames, so replacing it triggers neither a refresh
                // nor validation.
                if (value == datosEmpresa) return;
                datosEmpresa = value;
            }

        }



        [DataMember]
        public CIF CIFEmpresa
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

        [DataMember]
        public CCC CccCentro
        {
            get { return cccCentro; }
            set
            {
                if (value == cccCentro) return;
                cccCentro = value;
                RaisePropertyChanged("CccCentro");
                RaiseValidarPropertyChanged("CccCentro");
            }

        }

        [DataMember]
        public NAFSS NaffCentro
        {
            get {
                // Reading the property has a side effect: when a NAF object exists and is not
                // empty, its control digit is overwritten with the one DigitoControlCalculado
                // computes. Any read, including one by a data-contract serializer or by Clonar,
                // rewrites the digit on the stored object; a null or empty NAF is returned
                // unchanged.
                if (naffCentro != null && !naffCentro.EstaVacio())
                {
                    naffCentro.DigitoControl = naffCentro.DigitoControlCalculado();
                }

                return naffCentro;
            }
            set
            {
                if (value == naffCentro) return;
                naffCentro = value;
                RaisePropertyChanged("NaffCentro");
                RaiseValidarPropertyChanged("NaffCentro");
            }

        }

        [DataMember]
        public CodigoDescripcionDetail ProvinciaCentro
        {
            get { return provincia; }
            set
            {
                // The notifications use the name Provincia, not ProvinciaCentro; Provincia is the
                // name listed in PropertyNames and looked up in GetValidationError.
                if (value == provincia) return;
                provincia = value;
                RaisePropertyChanged("Provincia");
                RaiseValidarPropertyChanged("Provincia");
            }

        }

        [DataMember]
        public CodigoDescripcionDetail MunicipioCentro
        {
            get { return municipio; }
            set
            {
                // As with the province, the notifications use the name Municipio, which is the one
                // PropertyNames lists.
                if (value == municipio) return;
                municipio = value;
                RaisePropertyChanged("Municipio");
                RaiseValidarPropertyChanged("Municipio");
            }

        }

        [DataMember]
        public string DesCNAE
        {
            get { return desCNAE; }
            set
            {
                if (value == desCNAE) return;
                desCNAE = value;
                RaisePropertyChanged("DesCNAE");
                RaiseValidarPropertyChanged("DesCNAE");
            }

        }

        [DataMember]
        public CodigoDescripcionDetail CodigoCNAE
        {
            get { return codigoCNAE; }
            set
            {
                if (value == codigoCNAE) return;
                codigoCNAE = value;
                RaisePropertyChanged("CodigoCNAE");
                RaiseValidarPropertyChanged("CodigoCNAE");
            }

        }

        

        [DataMember]
        public string NombreCompleto
        {
            get { return nombreCompleto; }
            set
            {
                if (value == nombreCompleto) return;
                nombreCompleto = value;
                RaisePropertyChanged("NombreCompleto");
                RaiseValidarPropertyChanged("NombreCompleto");
            }
        }

        [DataMember]
        public string EnCalidad
        {
            get { return enCalidad; }
            set
            {
                if (value == enCalidad) return;
                enCalidad = value;
                RaisePropertyChanged("EnCalidad");
                RaiseValidarPropertyChanged("EnCalidad");
            }
        }


        [DataMember]
        public string LugarExpedicion
        {
            get { return lugarExpedicion; }
            set
            {
                if (value == lugarExpedicion) return;
                lugarExpedicion = value;
                RaisePropertyChanged("LugarExpedicion");
                RaiseValidarPropertyChanged("LugarExpedicion");
            }
        }

        [DataMember]
        public DateTime? FechaExpedicion
        {
            get { return fechaExpedicion; }
            set
            {
                if (value == fechaExpedicion) return;
                fechaExpedicion = value;
                RaisePropertyChanged("FechaExpedicion");
                RaiseValidarPropertyChanged("FechaExpedicion");
            }
        }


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
        /// Has no DataMember attribute, so a data-contract serializer skips the worker list. The
        /// setter raises only a change notification, and Accidentados is not in PropertyNames.
        /// </summary>
        public BindingList<TrabajadorSB> Accidentados
        {
            get { return accidentados; }
            set
            {
                if (value == accidentados) return;
                accidentados = value;
                RaisePropertyChanged("Accidentados");

            }
        }


        /// <summary>
        /// Returns exactly what GetValidationError returns, including null for a blank name.
        /// </summary>
        public string GetError(string propertyName)
        {
            return GetValidationError(propertyName);
        }

        /// <summary>
        /// Plantilla, Mes, Anio and FormatoRemesa are not declared in this class but are assigned
        /// in Clonar, so they are inherited members.
        /// </summary>
        protected override IEnumerable<string> PropertyNames
        {
            get
            {
                yield return "CIFEmpresa";
                yield return "RazonSocial";
                yield return "Plantilla";
                yield return "CccCentro";
                yield return "NaffCentro";
                yield return "Provincia";
                yield return "Municipio";

                yield return "DesCNAE";
                yield return "CodigoCNAE";

                yield return "NombreCompleto";
                yield return "EnCalidad";
                yield return "LugarExpedicion";
                yield return "FechaExpedicion";

                yield return "Mutua";

                yield return "Mes";
                yield return "Anio";

                yield return "FormatoRemesa";

            }
        }

        protected override string GetValidationError(string propertyName)
        {
            // A blank name yields null, a stored message yields that message trimmed, and anything
            // else yields an empty string. For example, an entry for CIFEmpresa holding "  bad
            // value " returns "bad value", while a missing or null entry returns "". The stored
            // object is turned into text with ToString.
            if (string.IsNullOrWhiteSpace(propertyName)) return null;
            else if (this.ListaMensajesErrorEnPropiedades != null && this.ListaMensajesErrorEnPropiedades.ContainsKey(propertyName) && this.ListaMensajesErrorEnPropiedades[propertyName] != null)
            {
                return ListaMensajesErrorEnPropiedades[propertyName].ToString().Trim();
            }

            return string.Empty;
        }



        public static RelacionSBDetail Clonar(RelacionSBDetail detalle)
        {
            // Each assignment goes through a public setter of the fresh instance, so it raises the
            // same notifications an edit would. A null detail, or a detail whose Accidentados is
            // null, makes this throw a NullReferenceException.
            RelacionSBDetail dest = new RelacionSBDetail();
            TrabajadorSB trsb = new TrabajadorSB();

            dest.Anio = detalle.Anio;
            dest.Mes = detalle.Mes;
            // CIFEmpresa, CccCentro and NaffCentro are copied by reference, so the clone and the
            // source share those objects. Reading NaffCentro first recalculates the source's
            // control digit.
            dest.CIFEmpresa = detalle.CIFEmpresa;
            dest.RazonSocial = detalle.RazonSocial;
            dest.CccCentro = detalle.CccCentro;
            dest.Plantilla = detalle.Plantilla;
            dest.NaffCentro = detalle.NaffCentro;
            dest.ProvinciaCentro = CodigoDescripcionDetail.Clonar(detalle.ProvinciaCentro);
            dest.MunicipioCentro = CodigoDescripcionDetail.Clonar(detalle.MunicipioCentro);
            dest.DesCNAE = detalle.DesCNAE;
            dest.CodigoCNAE = CodigoDescripcionDetail.Clonar(detalle.CodigoCNAE);
            dest.NombreCompleto = detalle.NombreCompleto;
            dest.EnCalidad = detalle.EnCalidad;
            dest.LugarExpedicion = detalle.LugarExpedicion;
            dest.Mutua = CodigoDescripcionDetail.Clonar(detalle.Mutua);
            dest.FechaExpedicion = detalle.FechaExpedicion;

            // Each worker is copied with ClonarTRSB into the clone's own list, which the
            // constructor created, so adding or removing workers in one relation leaves the
            // other's list as it was.
            foreach (TrabajadorSB item in detalle.Accidentados)
            {
                trsb = ClonarTRSB(item);
                dest.Accidentados.Add(trsb);
            }


            // ClaveRelacion, Estado and FormatoRemesa are copied last. DatosEmpresa and the three
            // flags are not copied and keep their constructor values.
            dest.ClaveRelacion = detalle.ClaveRelacion;
            dest.Estado = detalle.Estado;
            dest.FormatoRemesa = detalle.FormatoRemesa;

            return dest;
        }
        /// <summary>
        /// Copies one worker, with its code and new-worker mark, so the copy can take the worker's
        /// place in the list. The NAF is shared with the source, while the identity document fields
        /// are written into the new worker's own IPF object, so the destination IPF must already
        /// exist.
        /// </summary>
        public static TrabajadorSB ClonarTRSB(TrabajadorSB detalle)
        {
            TrabajadorSB dest = new TrabajadorSB();
            dest.CodTrabSB = detalle.CodTrabSB;
            dest.Nuevo = detalle.Nuevo;
            dest.NombreCompleto = detalle.NombreCompleto;
            dest.Naff = detalle.Naff;
            dest.IPF.TipoIPF = detalle.IPF.TipoIPF;
            dest.IPF.ClaveIPF = detalle.IPF.ClaveIPF;
            dest.Sexo = detalle.Sexo;
            dest.FechaAccidente = detalle.FechaAccidente;
            dest.Contrato = detalle.Contrato;
            // The three code-description values get new objects from
            // CodigoDescripcionDetail.Clonar instead of being assigned directly.
            dest.Lesion = CodigoDescripcionDetail.Clonar(detalle.Lesion);
            dest.FormaLesion = CodigoDescripcionDetail.Clonar(detalle.FormaLesion);
            dest.ParteCuerpo = CodigoDescripcionDetail.Clonar(detalle.ParteCuerpo);
            return dest;   
        }

    }
}
