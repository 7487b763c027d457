/*
 * Holds the complete accident report of a company: the inherited summary and key, plus eight data
 * sections and three boolean flags. The constructor fills every section with a new default object,
 * so a fresh detail never has a null section until one is assigned. Clonar builds a new detail
 * from those defaults and replaces each section with the copy made by that section type's own
 * Clonar. From the key it copies only the report code and IPF values. The flags raise change and
 * validation notifications when they change; the section setters only store the value.
 */
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using FENLARO.Accidentes.AyudaDelta.Entities.Empresas;
using System;
using System.Runtime.Serialization;
using System;

namespace FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente
{
    /// <summary>
    /// Detalle de un parte de accidente de una empresa
    /// </summary> 
    [Serializable]
    [DataContract]
    public class ParteAccidenteDetail : ParteAccidenteSnapshot
    {
        #region Propiedades

        /// <summary>
        /// Each section field starts non-null from the constructor and becomes null only if a
        /// setter stores null; the sections are exposed as data members and are serialized with the
        /// detail.
        /// </summary>
        private Comunes.Cabecera datosCabecera;
        private Comunes.Trabajador datosTrabajador;
        private Empresas.EmpresaDetail datosEmpresa;            
        private Comunes.LugarCentro datosLugar;
        private Comunes.Accidente datosAccidente;
        private Comunes.Asistenciales datosAsistenciales;
        private Comunes.Economicos datosEconomicos;
        private Comunes.Firma datosFirma;

        /// <summary>
        /// These flags sit beside the sections; the shown code only stores them and raises
        /// notifications, and Clonar does not carry them to the copy.
        /// </summary>
        private bool guardarRemesar;
        private bool crearEmpresa;
        private bool modificarEmpresa;

        [DataMember]
        public Comunes.Cabecera DatosCabecera 
        {
            get { return datosCabecera; }
            set
            {
                // The section setters return early when the new value is == to the stored one, and
                // they raise no change notification, unlike the flags below.
                if (value == this.datosCabecera) return;
                datosCabecera = value; 
            }
        }
        [DataMember]
        public Comunes.Trabajador DatosTrabajador
        {
            get { return datosTrabajador; }
            set
            {
                if (value == this.datosTrabajador) return;
                datosTrabajador = value; 
            }
        }

        [DataMember]
        public Empresas.EmpresaDetail DatosEmpresa
        {
            get { return datosEmpresa; }
            set
            {
                if (value == this.datosEmpresa) return;
                datosEmpresa = value; 
            }
        }

        [DataMember]
        public Comunes.LugarCentro DatosLugar
        {
            get { return datosLugar; }
            set
            {
                if (value == this.datosLugar) return;
                datosLugar = value; 
            }
        }
        [DataMember]
        public Comunes.Accidente DatosAccidente
        {
            get { return datosAccidente; }
            set
            {
                if (value == this.datosAccidente) return;
                datosAccidente = value; 
            }
        }
        [DataMember]
        public Comunes.Asistenciales DatosAsistenciales
        {
            get { return datosAsistenciales; }
            set
            {
                if (value == this.datosAsistenciales) return;
                datosAsistenciales = value; 
            }
        }

        [DataMember]
        public Comunes.Economicos DatosEconomicos
        {
            get { return datosEconomicos; }
            set
            {
                if (value == this.datosEconomicos) return;
                datosEconomicos = value; 
            }
        }
        [DataMember]
        public Comunes.Firma DatosFirma
        {
            get { return datosFirma; }
            set
            {
                if (value == this.datosFirma) return;
                datosFirma = value; 
            }
        }        
        [DataMember]
        public bool GuardarRemesar
        {
            get { return guardarRemesar; }
            set
            {
                if (value == this.guardarRemesar) return;
                // A real change raises both the plain change notification and the validation one,
                // each under the name "GuardarRemesar"; setting the same value raises neither.
                guardarRemesar = value; RaisePropertyChanged("GuardarRemesar"); RaiseValidarPropertyChanged("GuardarRemesar");
            }
        }

       
        [DataMember]
        public bool CrearEmpresa
        {
            get { return crearEmpresa; }
            set
            {
                if (value == this.crearEmpresa) return;
                crearEmpresa = value; RaisePropertyChanged("CrearEmpresa"); RaiseValidarPropertyChanged("CrearEmpresa");
            }
        }

        [DataMember]
        public bool ModificarEmpresa
        {
            get { return modificarEmpresa; }
            set
            {
                if (value == this.modificarEmpresa) return;
                modificarEmpresa = value; RaisePropertyChanged("ModificarEmpresa"); RaiseValidarPropertyChanged("ModificarEmpresa");
            }
        }

        //Constructor
        public ParteAccidenteDetail()
            : base()
        {
            // The base constructor has already run at this point, so ClaveAccidente and Ccc exist
            // before the sections are created here.
            this.datosCabecera = new Comunes.Cabecera();
            this.datosTrabajador = new Comunes.Trabajador();
            this.datosEmpresa = new Empresas.EmpresaDetail();
            this.datosLugar = new Comunes.LugarCentro();
            this.datosAccidente = new Comunes.Accidente();
            this.datosAsistenciales = new Comunes.Asistenciales();
            this.datosEconomicos = new Comunes.Economicos();
            this.datosFirma = new Comunes.Firma();
        }


        #endregion
               
        /// <summary>
        /// Devuelve una copia del detalle del parte de accidente
        /// </summary>
        /// <param name="parte">Parte de accidente a copiar</param>
        /// <returns>Nuevo detalle con los datos copiados</returns>
        public static ParteAccidenteDetail Clonar(ParteAccidenteDetail parte)
        {
            // The copy starts from constructor defaults, and each section is copied through its
            // own type's Clonar. parte must not be null.
            ParteAccidenteDetail copia = new ParteAccidenteDetail();
            // Sections are copied first, through each type's Clonar. A null parte throws
            // NullReferenceException at this first access, before anything else is copied.
            copia.DatosAccidente = Comunes.Accidente.Clonar(parte.DatosAccidente);
            copia.DatosAsistenciales = Comunes.Asistenciales.Clonar(parte.DatosAsistenciales);
            copia.DatosCabecera = Comunes.Cabecera.Clonar(parte.DatosCabecera);
            copia.DatosTrabajador = Comunes.Trabajador.Clonar(parte.DatosTrabajador);            
            copia.DatosEconomicos = Comunes.Economicos.Clonar(parte.DatosEconomicos);
            copia.DatosFirma = Comunes.Firma.Clonar(parte.DatosFirma);
            copia.DatosEmpresa = Empresas.EmpresaDetail.Clonar(parte.DatosEmpresa);
            copia.DatosLugar = Comunes.LugarCentro.Clonar(parte.DatosLugar);
            // When the source key is null, the copy keeps the new key made by the base constructor
            // instead of becoming null.
            if(parte.ClaveAccidente != null)
            {
                // A new ParteAccidenteKey creates its own Ipf, so the two IPF assignments below
                // have a target. The source key's Ipf must be non-null. Ccc, FechaBaja,
                // FechaAccidente and ActeReca keep the new key's defaults.
                copia.ClaveAccidente = new ParteAccidenteKey();
                copia.ClaveAccidente.CodParte = parte.ClaveAccidente.CodParte;
                copia.ClaveAccidente.Ipf.TipoIPF = parte.ClaveAccidente.Ipf.TipoIPF;
                copia.ClaveAccidente.Ipf.ClaveIPF = parte.ClaveAccidente.Ipf.ClaveIPF;
            }
            // Inherited summary values such as Estado, Mutua or FechaRemesa are not assigned
            // above, so in the copy they keep their constructor defaults.
            return copia;
        }
    }

}
