using System;
using System.Windows;

using Fenlaro.Comun.Delta.MVVM.Commands;
using Fenlaro.Comun.Delta.MVVM.Dialogs;
using Fenlaro.Comun.Delta.MVVM.Dialogs.FrameworkDialogs.OpenFile;
using Fenlaro.Comun.Delta.MVVM.ViewModel;
using FENLARO.Comun.Delta.Fachada.MensajesUsuario;

using FENLARO.Accidentes.AyudaDelta.Business;

using FENLARO.Accidentes.AyudaDelta.Entities.Parametros;
using FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente;

using FENLARO.Accidentes.AyudaDelta.Presentation.Properties;

using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;

using Fenlaro.Comun.Delta.FuenteDatos.Relacional;

using FENLARO.Accidentes.AyudaDelta.Presentation.Comun.Model;

using System.ComponentModel;
using System.Windows.Interop;

namespace FENLARO.Accidentes.AyudaDelta.Presentation.ParteAccidente.ViewModel
{
    /// <summary>
    /// Detail view model para los detalles.
    /// <para>Permite crear o editar Partes de Accidente.</para>
    /// </summary>
    public partial class DetalleParteAccidenteViewModel : DetalleViewModelBase<ParteAccidenteKey, string>
    {
        #region "Declaración de Campos Visibles del XAML"

        /// <summary>
        /// Permisos de edición de los campos del lugar y el centro del accidente.
        /// </summary>
        public bool OtraEmpresaDatosLugarCentroEditable
        {
            // Editable only when the whole location block is editable and PerteneceEmpresa is
            // exactly "1". Null or empty values, or any other code, leave the field read-only. A
            // null Detalle or DatosLugar also gives false instead of throwing, so the binding is
            // safe before a report loads.
            get { return (DatosLugarCentroEditable) && (Detalle != null) && (Detalle.DatosLugar != null) && (!String.IsNullOrEmpty(Detalle.DatosLugar.PerteneceEmpresa) && Detalle.DatosLugar.PerteneceEmpresa.Equals("1")); }
        }

        /// <summary>
        /// Permisos de edición de los campos del lugar y el centro del accidente.
        /// </summary>
        public bool CIFDatosLugarCentroEditable
        {
            // This uses the same rule as OtraEmpresaDatosLugarCentroEditable: the CIF opens only
            // when PerteneceEmpresa is "1". If one of the two rules changes, the other must be
            // kept in step, or the company name and its CIF would unlock separately.
            get { return (DatosLugarCentroEditable) && (Detalle != null) && (Detalle.DatosLugar != null) && (!String.IsNullOrEmpty(Detalle.DatosLugar.PerteneceEmpresa) && Detalle.DatosLugar.PerteneceEmpresa.Equals("1")); }
        }

        /// <summary>
        /// Permisos de edición de los campos del lugar y el centro del accidente.
        /// </summary>
        public bool CCCDatosLugarCentroEditable
        {
            // The centre fields are editable unless CoincideDatosEmpresa is true. A null value
            // counts as "does not match", so a new report starts with these fields open. Once the
            // flag is set to true, the values are taken as the company's own and are locked.
            get { return (DatosLugarCentroEditable) && (Detalle != null) && (Detalle.DatosLugar != null) && (!Detalle.DatosLugar.CoincideDatosEmpresa.HasValue || !Detalle.DatosLugar.CoincideDatosEmpresa.Value); }
        }

        /// <summary>
        /// Permisos de edición de los campos del lugar y el centro del accidente.
        /// </summary>
        public bool RazonSocialDatosLugarCentroEditable
        {
            get { return (DatosLugarCentroEditable) && (Detalle != null) && (Detalle.DatosLugar != null) && (!Detalle.DatosLugar.CoincideDatosEmpresa.HasValue || !Detalle.DatosLugar.CoincideDatosEmpresa.Value); }
        }

        /// <summary>
        /// Permisos de edición de los campos del lugar y el centro del accidente.
        /// </summary>
        public bool DomicilioDatosLugarCentroEditable
        {
            get { return (DatosLugarCentroEditable) && (Detalle != null) && (Detalle.DatosLugar != null) && (!Detalle.DatosLugar.CoincideDatosEmpresa.HasValue || !Detalle.DatosLugar.CoincideDatosEmpresa.Value); }
        }

        /// <summary>
        /// Permisos de edición de los campos del lugar y el centro del accidente.
        /// </summary>
        public bool CPDatosLugarCentroEditable
        {
            get { return (DatosLugarCentroEditable) && (Detalle != null) && (Detalle.DatosLugar != null) && (!Detalle.DatosLugar.CoincideDatosEmpresa.HasValue || !Detalle.DatosLugar.CoincideDatosEmpresa.Value); }
        }

        /// <summary>
        /// Permisos de edición de los campos del lugar y el centro del accidente.
        /// </summary>
        public bool ProvinciaCentroDatosLugarCentroEditable
        {
            get { return (DatosLugarCentroEditable) && (Detalle != null) && (Detalle.DatosLugar != null) && (!Detalle.DatosLugar.CoincideDatosEmpresa.HasValue || !Detalle.DatosLugar.CoincideDatosEmpresa.Value); }
        }

        /// <summary>
        /// Permisos de edición de los campos del lugar y el centro del accidente.
        /// </summary>
        public bool TelefonoDatosLugarCentroEditable
        {
            get { return (DatosLugarCentroEditable) && (Detalle != null) && (Detalle.DatosLugar != null) && (!Detalle.DatosLugar.CoincideDatosEmpresa.HasValue || !Detalle.DatosLugar.CoincideDatosEmpresa.Value); }
        }

        /// <summary>
        /// Permisos de edición de los campos del lugar y el centro del accidente.
        /// </summary>
        public bool MunicipioCentroDatosLugarCentroEditable
        {
            // The municipality needs every condition of the other centre fields plus a chosen
            // province. The province must not be null, its code must not be "99", and it must have
            // a non-empty description. So for ProvinciaCentro.Codigo "99", or a province with only
            // a code, the municipality stays locked.
            get { return (DatosLugarCentroEditable) && (Detalle != null) && (Detalle.DatosLugar != null) && (!Detalle.DatosLugar.CoincideDatosEmpresa.HasValue || !Detalle.DatosLugar.CoincideDatosEmpresa.Value) && (Detalle.DatosLugar.ProvinciaCentro != null && Detalle.DatosLugar.ProvinciaCentro.Codigo != "99" && !String.IsNullOrEmpty(Detalle.DatosLugar.ProvinciaCentro.Descripcion)); }
        }

        /// <summary>
        /// Permisos de edición de los campos del lugar y el centro del accidente.
        /// </summary>
        public bool PlantillaDatosLugarCentroEditable
        {
            get { return (DatosLugarCentroEditable) && (Detalle != null) && (Detalle.DatosLugar != null) && (!Detalle.DatosLugar.CoincideDatosEmpresa.HasValue || !Detalle.DatosLugar.CoincideDatosEmpresa.Value); }
        }

        /// <summary>
        /// Permisos de edición de los campos del lugar y el centro del accidente.
        /// </summary>
        public bool CodCNAEDatosLugarCentroEditable
        {
            get { return (DatosLugarCentroEditable) && (Detalle != null) && (Detalle.DatosLugar != null) && (!Detalle.DatosLugar.CoincideDatosEmpresa.HasValue || !Detalle.DatosLugar.CoincideDatosEmpresa.Value); }
        }

        /// <summary>
        /// Permisos de edición de los campos del lugar y el centro del accidente.
        /// </summary>
        public bool DesCNAEDatosLugarCentroEditable
        {
            get { return (DatosLugarCentroEditable) && (Detalle != null) && (Detalle.DatosLugar != null) && (!Detalle.DatosLugar.CoincideDatosEmpresa.HasValue || !Detalle.DatosLugar.CoincideDatosEmpresa.Value); }
        }

        /// <summary>
        /// Permisos de edición de los campos del trabajador.
        /// </summary>
        public bool DatosTrabajadorEditable
        {
            // Every worker field rule starts from this value. Turning UIEnabled off (for example
            // in viewing mode) locks the whole worker block, whatever the data says.
            get { return UIEnabled; }
        }

        /// <summary>
        /// Permisos de edición de los campos del trabajador.
        /// </summary>
        public bool NacionalidadDatosTrabajadorEditable
        {
            // Nationality is locked only when an IPF is present with TipoIPF equal to 1. A null
            // IPF, or a TipoIPF that is null or any other value, leaves nationality editable.
            get { return (DatosTrabajadorEditable) && (Detalle != null) && (Detalle.DatosTrabajador != null) && (Detalle.DatosTrabajador.IPF == null || !Detalle.DatosTrabajador.IPF.TipoIPF.HasValue || Detalle.DatosTrabajador.IPF.TipoIPF.Value != (int)FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones.TipoIPF.NIF) ; }
        }

        /// <summary>
        /// Permisos de edición de los campos del trabajador.
        /// </summary>
        public bool ProvinciaDatosTrabajadorEditable
        {
            // The province has no dependency on other data. It only needs the block enabled and
            // DatosTrabajador loaded.
            get { return (DatosTrabajadorEditable) && (Detalle != null) && (Detalle.DatosTrabajador != null); }
        }

        /// <summary>
        /// Permisos de edición de los campos del trabajador.
        /// </summary>
        public bool MunicipioDatosTrabajadorEditable
        {
            // The worker's municipality follows the same province rule as the workplace one. It is
            // locked while Provincia is null, has code "99", or has no description.
            get { return (DatosTrabajadorEditable) && (Detalle != null) && (Detalle.DatosTrabajador != null) && (Detalle.DatosTrabajador.Provincia != null) && (Detalle.DatosTrabajador.Provincia.Codigo != "99") && !String.IsNullOrEmpty(Detalle.DatosTrabajador.Provincia.Descripcion); }
        }

        /// <summary>
        /// Permisos de edición de los campos del trabajador.
        /// </summary>
        public bool CodigoPostalDatosTrabajadorEditable
        {
            // The postal code is gated exactly like the worker's municipality. If that rule
            // changes, both must change together.
            get { return (DatosTrabajadorEditable) && (Detalle != null) && (Detalle.DatosTrabajador != null) && (Detalle.DatosTrabajador.Provincia != null) && (Detalle.DatosTrabajador.Provincia.Codigo != "99") && !String.IsNullOrEmpty(Detalle.DatosTrabajador.Provincia.Descripcion); }
        }

        /// <summary>
        /// Permisos de edición de los campos del trabajador.
        /// </summary>
        public bool DiasDatosTrabajadorEditable
        {
            // Days and months of seniority are mutually exclusive inputs. Days can be edited only
            // while AntiguedadMeses is null or 0. For example, AntiguedadMeses = 3 locks the days
            // field, and AntiguedadMeses = 0 unlocks it.
            get { return (DatosTrabajadorEditable) && (Detalle != null) && (Detalle.DatosTrabajador != null) && (!Detalle.DatosTrabajador.AntiguedadMeses.HasValue || Detalle.DatosTrabajador.AntiguedadMeses.Value == 0); }
        }

        /// <summary>
        /// Permisos de edición de los campos del trabajador.
        /// </summary>
        public bool MesesDatosTrabajadorEditable
        {
            // This mirrors DiasDatosTrabajadorEditable. Months are editable only while
            // AntiguedadDias is null or 0. If both are non-zero, both fields lock, and the user
            // must clear one through code before either reopens.
            get { return (DatosTrabajadorEditable) && (Detalle != null) && (Detalle.DatosTrabajador != null) && (!Detalle.DatosTrabajador.AntiguedadDias.HasValue || Detalle.DatosTrabajador.AntiguedadDias.Value == 0); }
        }

        /// <summary>
        /// Asigna el texto del mensaje de ayuda para el acordeón de testigos.
        /// </summary>
        public string ToolTipAccidenteTestigos
        {
            get
            {
                // Each help text is read from the functional message catalogue by its code on
                // every get. A change in the catalogue shows up the next time the binding reads
                // it.
                return MensajesUsuario.ObtenerMensajeFuncional("AD039");
            }
        }

        /// <summary>
        /// Asigna el texto del mensaje de ayuda para el acordeón de materiales causantes.
        /// </summary>
        public string ToolTipAccidenteAgeMaterialCausante
        {
            get
            {
                return MensajesUsuario.ObtenerMensajeFuncional("AD038");
            }
        }

        /// <summary>
        /// Asigna el texto del mensaje de ayuda para el acordeón de formas de lesión.
        /// </summary>
        public string ToolTipAccidenteFormaLesion
        {
            get
            {
                return MensajesUsuario.ObtenerMensajeFuncional("AD037");
            }
        }

        /// <summary>
        /// Asigna el texto del mensaje de ayuda para el acordeón de agentes materiales desviación.
        /// </summary>
        public string ToolTipAccidenteAgeMaerialDesv
        {
            get
            {
                return MensajesUsuario.ObtenerMensajeFuncional("AD036");
            }
        }

        /// <summary>
        /// Asigna el texto del mensaje de ayuda para el acordeón de accidente hecho a pie.
        /// </summary>
        public string ToolTipAccidenteHecho
        {
            get
            {
                return MensajesUsuario.ObtenerMensajeFuncional("AD035");
            }
        }

        /// <summary>
        /// Asigna el texto del mensaje de ayuda para el acordeón Agente Material.
        /// </summary>
        public string ToolTipAccidenteAgeMaterialAF
        {
            get
            {
                return MensajesUsuario.ObtenerMensajeFuncional("AD034");
            }
        }

        /// <summary>
        /// Asigna el texto del mensaje de ayuda para el acordeón actividad física.
        /// </summary>
        public string ToolTipAccidenteActividadFisica
        {
            get
            {
                return MensajesUsuario.ObtenerMensajeFuncional("AD033");
            }
        }

        /// <summary>
        /// Asigna el texto del mensaje de ayuda para el acordeón de Trabajo.
        /// </summary>
        public string ToolTipAccidenteTrabajo
        {
            get
            {
                return MensajesUsuario.ObtenerMensajeFuncional("AD032");
            }
        }

        /// <summary>
        /// Asigna el texto del mensaje de ayuda para el acordeón de Lugar.
        /// </summary>
        public string ToolTipAccidenteLugar
        {
            get
            {
                return MensajesUsuario.ObtenerMensajeFuncional("AD031");
            }
        }

        /// <summary>
        /// Asigna el texto del mensaje de ayuda para el acordeón Descripción del Accidente.
        /// </summary>
        public string ToolTipAccidenteDesAccidente
        {
            get
            {
                return MensajesUsuario.ObtenerMensajeFuncional("AD030");
            }
        }

        /// <summary>
        /// Asigna el texto del mensaje de ayuda para el acordeón Accidente, Fecha Hora del Accidente.
        /// </summary>
        public string ToolTipAccidenteHoraTrabajo
        {
            get
            {
                return MensajesUsuario.ObtenerMensajeFuncional("AD029");
            }
        }

        /// <summary>
        /// Asigna el texto del mensaje de ayuda para el acordeón de Tipo Asistencias.
        /// </summary>
        public string ToolTipAsistencialesTipoAsist
        {
            get
            {
                return MensajesUsuario.ObtenerMensajeFuncional("AD028");
            }
        }

        /// <summary>
        /// Asigna el texto del mensaje de ayuda para el acordeón del Grado Lesión.
        /// </summary>
        public string ToolTipAsistencialesGradoLesion
        {
            get
            {
                return MensajesUsuario.ObtenerMensajeFuncional("AD027");
            }
        }

        /// <summary>
        /// Asigna el texto del mensaje de ayuda para el acordeón de Código Descripción Médico.
        /// </summary>
        public string ToolTipAsistencialesCodDescrip
        {
            get
            {
                return MensajesUsuario.ObtenerMensajeFuncional("AD026");
            }
        }

        /// <summary>
        /// Asigna el texto del mensaje de ayuda BPromedio.
        /// </summary>
        public string ToolTipEconomicosPromedioB
        {
            get
            {
                return MensajesUsuario.ObtenerMensajeFuncional("AD025");
            }
        }

        /// <summary>
        /// Asigna el texto del mensaje de ayuda para el campo B.
        /// </summary>
        public string ToolTipEconomicosB
        {
            get
            {
                return MensajesUsuario.ObtenerMensajeFuncional("AD024");
            }
        }

        /// <summary>
        /// Asigna el texto del mensaje de ayuda para el campo Base Continguencia Comunes Regimen A.
        /// </summary>
        public string ToolTipEconomicosBaseRegA
        {
            get
            {
                return MensajesUsuario.ObtenerMensajeFuncional("AD023");
            }
        }

        /// <summary>
        /// Asigna el texto del mensaje de ayuda para el campo de los Díasa cotizados.
        /// </summary>
        public string ToolTipEconomicosDiasCotizados
        {
            get
            {
                return MensajesUsuario.ObtenerMensajeFuncional("AD022");
            }
        }

        /// <summary>
        /// Asigna el texto del mensaje de ayuda del campo de los Meses anteriores.
        /// </summary>
        public string ToolTipEconomicosMesAnt
        {
            get
            {
                return MensajesUsuario.ObtenerMensajeFuncional("AD021");
            }
        }

        /// <summary>
        /// Asigna el texto del mensaje de ayuda del campo de las plantillas de la empresa.
        /// </summary>
        public string ToolTipEmpresasPlantillas
        {
            get
            {
                return MensajesUsuario.ObtenerMensajeFuncional("AD020");
            }
        }

        /// <summary>
        /// Asigna el texto del mensaje de ayuda del campo de Texto de la actividad económica de la Empresa.
        /// </summary>
        public string ToolTipEmpresasTextoActEco
        {
            get
            {
                return MensajesUsuario.ObtenerMensajeFuncional("AD019");
            }
        }

        /// <summary>
        /// Asigna el texto del mensaje de ayuda para el campo de CIF de la Empresa.
        /// </summary>
        public string ToolTipEmpresasCIF
        {
            get
            {
                return MensajesUsuario.ObtenerMensajeFuncional("AD018");
            }
        }

        /// <summary>
        /// Asigna el texto del mensaje de ayuda para el campo del CCC de la Empresa.
        /// </summary>
        public string ToolTipEmpresaCCC
        {
            get
            {
                return MensajesUsuario.ObtenerMensajeFuncional("AD017");
            }
        }

        /// <summary>
        /// Asigna el texto del mensaje de ayuda para el campo Mod. Prevent. de la empresa.
        /// </summary>
        public string ToolTipEmpresaModaPrevent
        {
            get
            {
                return MensajesUsuario.ObtenerMensajeFuncional("AD016");
            }
        }

        /// <summary>
        /// Asigna el texto del mensaje de ayuda para el campo CNAE del Centro.
        /// </summary>
        public string ToolTipLugarCNAECentro
        {
            get
            {
                return MensajesUsuario.ObtenerMensajeFuncional("AD015");
            }
        }

        /// <summary>
        /// Asigna el texto del mensaje de ayuda para el campo de la plantilla del Lugar.
        /// </summary>
        public string ToolTipLugarPlantilla
        {
            get
            {
                return MensajesUsuario.ObtenerMensajeFuncional("AD014");
            }
        }

        /// <summary>
        /// Asigna el texto del mensaje de ayuda para el campo del los Días del Trabajador.
        /// </summary>
        public string ToolTipTrabajadorDias
        {
            get
            {
                return MensajesUsuario.ObtenerMensajeFuncional("AD013");
            }
        }

        /// <summary>
        /// Asigna el texto del mensaje de ayuda para el campo del Naff del Trabajador.
        /// </summary>
        public string ToolTipTrabajadorNaff
        {
            get
            {
                return MensajesUsuario.ObtenerMensajeFuncional("AD012");
            }
        }

        /// <summary>
        /// Asigna el texto del mensaje de ayuda para el campo de Nacionalidad del Trabajador.
        /// </summary>
        public string ToolTipTrabajadorNacionalidad
        {
            get
            {
                return MensajesUsuario.ObtenerMensajeFuncional("AD041");
            }
        }

        /// <summary>
        /// Asigna el texto del mensaje de ayuda para el campo de la IPF del Trabajador.
        /// </summary>
        public string ToolTipTrabajadorIPF
        {
            get
            {
                return MensajesUsuario.ObtenerMensajeFuncional("AD011");
            }
        }

        /// <summary>
        /// Asigna el texto del mensaje de ayuda para el campo de los Meses-Días del Trabajador.
        /// </summary>
        public string ToolTipTrabajadorMesesDias
        {
            get
            {
                return MensajesUsuario.ObtenerMensajeFuncional("AD010");
            }
        }

        /// <summary>
        /// Asigna el texto del mensaje de ayuda para el campo Tipo contrato del Trabajador.
        /// </summary>
        public string ToolTipTrabajadorTipoContrato
        {
            get
            {
                return MensajesUsuario.ObtenerMensajeFuncional("AD009");
            }
        }

        /// <summary>
        /// Asigna el texto del mensaje de ayuda para el campo Régimen SS del Trabajador.
        /// </summary>
        public string ToolTipTrabajadorRegimenSS
        {
            get
            {
                return MensajesUsuario.ObtenerMensajeFuncional("AD008");
            }
        }

        /// <summary>
        /// Asigna el texto del mensaje de ayuda para el campo Texto Ocupación del acordeón Datos de Trabajador.
        /// </summary>
        public string ToolTipTrabajadorTextoOcupacion
        {
            get
            {
                return MensajesUsuario.ObtenerMensajeFuncional("AD042");
            }
        }

        /// <summary>
        /// Asigna el texto del mensaje de ayuda para el acordión del Trabajador.
        /// </summary>
        public string ToolTipTrabajador
        {
            get
            {
                return MensajesUsuario.ObtenerMensajeFuncional("AD007");
            }
        }

        /// <summary>
        /// Asigna el texto del mensaje de ayuda para el acordeón de Empresa.
        /// </summary>
        public string ToolTipEmpresa
        {
            get
            {
                return MensajesUsuario.ObtenerMensajeFuncional("AD006");
            }
        }

        /// <summary>
        /// Asigna el texto del mensaje de ayuda para el acordeón de Lugar.
        /// </summary>
        public string ToolTipLugar
        {
            get
            {
                return MensajesUsuario.ObtenerMensajeFuncional("AD005");
            }
        }

        /// <summary>
        /// Asigna el texto del mensaje de ayuda para el acordeón de Accidente.
        /// </summary>
        public string ToolTipAccidente
        {
            get
            {
                return MensajesUsuario.ObtenerMensajeFuncional("AD004");
            }
        }

        /// <summary>
        /// Asigna el texto del mensaje de ayuda para el acordeón de Asistencial.
        /// </summary>
        public string ToolTipAsistenciales
        {
            get
            {
                return MensajesUsuario.ObtenerMensajeFuncional("AD003");
            }
        }

        /// <summary>
        /// Asigna el texto del mensaje de ayuda para el acordeón Datos Económicos.
        /// </summary>
        public string ToolTipEconomicos
        {
            get
            {
                return MensajesUsuario.ObtenerMensajeFuncional("AD002");
            }
        }

        /// <summary>
        /// Asigna el texto del mensaje de ayuda para la pestaña de la firma.
        /// </summary>
        public string ToolTipFirma
        {
            get
            {
                return MensajesUsuario.ObtenerMensajeFuncional("AD001");
            }
        }
        #endregion

        #region "Declaración de Variables y Bindings de Botones"

        /// <summary>
        /// Borrar Comando
        /// </summary>
        public RelayCommand BorrarCommand
        {
            get
            {
                // The command is created on first access and then reused. Every binding therefore
                // shares one instance, and PuedeBorrar decides whether it can run.
                if (borrarCommand == null)
                    borrarCommand = new RelayCommand(BorrarExecute, PuedeBorrar);
                return borrarCommand;
            }
        }

        /// <summary>
        /// Grabar y remesar Comando
        /// </summary>
        public RelayCommand GrabarRemesarCommand
        {
            get
            {
                // The command is created lazily once, like BorrarCommand. PuedeGrabarRemesar
                // controls when saving and submitting is allowed.
                if (grabarRemesarCommand == null)
                    grabarRemesarCommand = new RelayCommand(GrabarRemesarExecute, PuedeGrabarRemesar);
                return grabarRemesarCommand;
            }
        }

        #endregion

        #region "Valor auxiliar del promedio de la base B"

        /// <summary>
        /// Almacena el valor que pudiera haber en Calculado, cuando este se deshabilita, para poder reestablecer su valor
        /// </summary>
        private double? valorAuxiliarBaseBPromedio= null;


        #endregion






        #region "Constructor."

        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="DetalleParteAccidenteViewModel"/>.
        /// </summary>
        /// <param name="dialogService">Servicio de dialogos.</param>
        /// <param name="openFileDialog">Diálogo de apertura de ficheros.</param>
        /// <param name="exceptionManager">Manejador de excepciones.</param>
        /// <param name="providerCombo">Proveedor para obtener los combos.</param>
        /// <param name="mensajesUsuario">Proveedor de mensajes de usuario.</param>
        /// <param name="fachadaDatos">Parametro para obtener los datos de conexión.</param>
        /// <param name="securityProfile">Provider con la información de seguridad referente a esta operativa.</param>
        public DetalleParteAccidenteViewModel(IDialogService dialogService, IOpenFileDialog openFileDialog, ExceptionManager exceptionManager, ProviderCombos providerCombo, MensajesUsuario mensajesUsuario, FachadaDatosRelacionalBase fachadaDatos, SecurityProfile securityProfile)
            : base(dialogService, exceptionManager, mensajesUsuario)
        {
            this.securityProfile = securityProfile;
            
            this.openFileDialog = openFileDialog;

            this.ProviderCombo = providerCombo;
            this.FachadaDatos = fachadaDatos;
            // A detail object is created at once so bindings have something to read before InitUI
            // runs. InitUI replaces it.
            this.Detalle = new ParteAccidenteDetail();

            this.paramBusiness = new ParametrosBusiness(this.FachadaDatos, this.MensajesUsuario);
            // The parameters are read once, at construction. CargaInicial uses this snapshot, so
            // configuration changed later is not picked up by this instance.
            this.param = this.paramBusiness.Obtener();
            // Saving and deleting run on separate BackgroundWorkers, so the UI thread is not
            // blocked. Their completion handlers report back on the UI thread.
            _grabarBGWorker = new BackgroundWorker();
            _grabarBGWorker.DoWork += BgwGrabar_DoWork;
            _grabarBGWorker.RunWorkerCompleted += BgwGrabar_RunWorkerCompleted;

            _borrarBGWorker = new BackgroundWorker();
            _borrarBGWorker.DoWork += BgwBorrar_DoWork;
            _borrarBGWorker.RunWorkerCompleted += BgwBorrar_RunWorkerCompleted;

            // The centre selection starts with its first option chosen. The place selection starts
            // with the first of its four options chosen. The array lengths must match the number
            // of options in the view.
            this.IsCentroTrabajoCheckedList = new bool[] { true, false };
            this.IsLugarCheckedList = new bool[] { true, false, false, false };

            // The operations of this screen are registered in the security profile when the object
            // is built, before any command checks permissions.
            this.securityProfile.AgregarActualizar(securityOperations);

        }

        #endregion

        /// <summary>
        /// Carga los datos en la interfaz dependiendo del estado.
        /// </summary>
        /// <param name="estado">Estado de la UI.</param>
        /// <param name="clave">Clave del lugar original del trabajo de consulta.</param>
        /// <returns>
        /// Resultado de cargar los datos en la UI.
        /// </returns>
        public override bool InitUI(UIState estado, ParteAccidenteKey clave)
        {
            // The detail object is replaced on every call, so values from a previous report never
            // leak into the next one. EditarExecute and CargaInicial later fill this new instance.
            this.Detalle = new ParteAccidenteDetail();
            this.UIState = estado;
            // The business objects are rebuilt on each InitUI, not in the constructor. They use
            // the FachadaDatos and MensajesUsuario that are current at that moment.
            this.ParteAccidenteBussiness = new ParteAccidenteBusiness(this.FachadaDatos, this.MensajesUsuario);
            this.ComunBusiness = new ComunBusiness(this.FachadaDatos, this.MensajesUsuario);
            this.CodigoDescripcionBusiness = new CodigoDescripcionBusiness(this.FachadaDatos, this.MensajesUsuario);

            // Only Nuevo enables the UI and the code field here. For Edicion or Visualizacion, the
            // enabled state is left to EditarExecute and HabilitarDeshabilitarControler.
            if (this.UIState == UIState.Nuevo)
            {
                this.UIEnabled = true;
                this.CodigoEditable = true;
                this.ValidacionInicial();
            }
            else if (clave != null)
            {
                this.PermisosEditarVisibility = Visibility.Visible;

                this.EditarExecute(clave);
            }

            // Order matters here. Defaults are applied after loading, so they only fill fields the
            // loaded report left empty. Literals come after loading because the title needs
            // ClaveAccidente. The enable/show passes run last so they see the final data and
            // state.
            this.CargaInicial();
            this.EstablecerLiterales(this.UIState);
            this.HabilitarDeshabilitarControler();
            this.MostrarOcultarControler();
            return true;
        }

        /// <summary>
        /// Establece los literales de la pantalla.
        /// </summary>
        /// <param name="estado">Estado de la pantalla.</param>
        private void EstablecerLiterales(UIState estado)
        {
            string IPFAccidente = string.Empty;
            // The title suffix is built as TipoIPF, "-", then ClaveIPF. For example, type 2 and
            // key 12345 give "2-12345". With no ClaveAccidente (a new report), the suffix stays
            // empty.
            if (detalle != null && detalle.ClaveAccidente != null)
                IPFAccidente = detalle.ClaveAccidente.Ipf.TipoIPF.ToString() + "-" + detalle.ClaveAccidente.Ipf.ClaveIPF.ToString();

            // Only the title and description change with the state. The display name for Edicion
            // and Visualizacion also adds the accident identifier. Any other state leaves the
            // previous texts untouched.
            switch (estado)
            {
                case UIState.Nuevo:
                    this.DisplayName = Resources.DetalleParteAccidenteViewModel_DisplayName_Nuevo;
                    this.TituloPantalla = Resources.DetalleParteAccidenteViewModel_TituloPantalla_Nuevo;
                    this.DescripcionPantalla = Resources.DetalleParteAccidenteViewModel_DescripcionPantalla_Nuevo;
                    break;

                case UIState.Edicion:
                    this.DisplayName = Resources.DetalleParteAccidenteViewModel_DisplayName_Edicion + IPFAccidente.ToString();
                    this.TituloPantalla = Resources.DetalleParteAccidenteViewModel_TituloPantalla_Edicion;
                    this.DescripcionPantalla = Resources.DetalleParteAccidenteViewModel_DescripcionPantalla_Edicion;
                    break;

                case UIState.Visualizacion:
                    this.DisplayName = Resources.DetalleParteAccidenteViewModel_DisplayName_Visualizacion + IPFAccidente.ToString();
                    this.TituloPantalla = Resources.DetalleParteAccidenteViewModel_TituloPantalla_Visualizacion;
                    this.DescripcionPantalla = Resources.DetalleParteAccidenteViewModel_DescripcionPantalla_Visualizacion;
                    break;
            }
        }

        /// <summary>
        /// Carga Inicial.
        /// </summary>
        private void CargaInicial()
        {
            // The entity code defaults to the configured Mutua only when the parameters hold a
            // non-empty Mutua code.
            if (this.param != null && this.param.Mutua != null && !String.IsNullOrEmpty(this.param.Mutua.Codigo))
            {

                //En el caso de crear un nuevo parte, se obtiene la información de las Mutuas seteadas en el menú de configuración
                if (String.IsNullOrEmpty(this.Detalle.DatosFirma.Entidad.Codigo))
                {
                    this.Detalle.DatosFirma.Entidad.Codigo = this.param.Mutua.Codigo;
                }

                // A valid configuration clears the warning note, so it does not remain from an
                // earlier load.
                TextoParametros = String.Empty;
            }
            else
            {
                TextoParametros = "NOTA: No se ha establecido el valor para el límite mensual en el menú de configuración.";
            }

            //Valores por defecto del accidente (DESCRIPCIÓN DEL ACCIDENTE)
            if (String.IsNullOrEmpty(this.Detalle.DatosCabecera.Tipo))
            {
                this.Detalle.DatosCabecera.Tipo = "1"; //DIURNO
            }

            //Valores por defecto del accidente (DESCRIPCIÓN DEL ACCIDENTE)
            if (String.IsNullOrEmpty(this.Detalle.DatosCabecera.EstadoParte))
            {
                this.Detalle.DatosCabecera.EstadoParte = "PDTE. VALIDAR"; //PDTE. VALIDAR
            }

        }



    }
}
