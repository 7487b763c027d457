/*
 * Runs the validation pass for an accident report detail when the form opens, storing a message
 * per property on Detalle's sections through SetPropertyError so the view can show them.
 * ValidacionInicial drives it. For any UIState other than Nuevo it walks the header, worker,
 * company, place, accident, economic, care and signature data in turn, calling the section
 * listeners by property name and the validar_ methods defined here. For a new report it only
 * rechecks the company Cif. Messages come from MensajesUsuario by code, and D0015 takes the field
 * label as its argument. All the validators write into the same error store on Detalle, so a later
 * call can overwrite an error that an earlier one set on the same property.
 */
using FENLARO.Accidentes.AyudaDelta.Entities;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente;
using FENLARO.Comun.WPF.Extensions;
using Fenlaro.Comun.Delta.MVVM.ViewModel;
using FENLARO.Accidentes.AyudaDelta.Entities.Empresas;
using System;
using System.Windows;

namespace FENLARO.Accidentes.AyudaDelta.Presentation.ParteAccidente.ViewModel
{
    public partial class DetalleParteAccidenteViewModel : DetalleViewModelBase<ParteAccidenteKey, string>
    {
		private void ValidacionInicial()
		{
			//Almacenar mensajes de error cuando el formulario se acaba de abrir. (Lanzar en todos los Case excepto en create)
			if (UIState != UIState.Nuevo)
			{
				detalle_datosCabecera_ValidarPropertyChanged("FormatoRemision");
				
				detalle_datosTrabajador_ValidarPropertyChanged("Nombre");
				detalle_datosTrabajador_ValidarPropertyChanged("Apellido1");
				detalle_datosTrabajador_ValidarPropertyChanged("Sexo");
				detalle_datosTrabajador_ValidarPropertyChanged("TextoOcupacion");
				detalle_datosTrabajador_ValidarPropertyChanged("TextoConvenio");
				detalle_datosTrabajador_ValidarPropertyChanged("Domicilio");
				detalle_datosTrabajador_ValidarPropertyChanged("Naff");
				
				detalle_datosTrabajador_ValidarPropertyChanged("FechaNacimiento");
				detalle_datosTrabajador_ValidarPropertyChanged("FechaIngreso");
				detalle_datosTrabajador_ValidarPropertyChanged("TipoIPF");
				detalle_datosTrabajador_ValidarPropertyChanged("ClaveIPF");
				detalle_datosTrabajador_ValidarPropertyChanged("Nacionalidad");
				detalle_datosTrabajador_ValidarPropertyChanged("CNO");
				detalle_datosTrabajador_ValidarPropertyChanged("AntiguedadDias");
				detalle_datosTrabajador_ValidarPropertyChanged("AntiguedadMeses");

				// Contract type, Social Security regime and situation have their own validators
				// instead of listener calls. The contract validator also sets or clears the
				// company Plantilla error, based on the worker's Situacion.
				validar_DatosTrabajador_TipoContrato();
				validar_DatosTrabajador_RegimenSS();
				validar_datosTrabajador_Situacion();

				detalle_datosTrabajador_ValidarPropertyChanged("CNAE");
				detalle_datosTrabajador_ValidarPropertyChanged("Ocupacion");
				detalle_datosTrabajador_ValidarPropertyChanged("Provincia");
				

				Validacion_CCC_Empresas_Inicial();
				detalle_datosEmpresas_CIF();
				detalle_datosEmpresas_ValidarPropertyChanged("CodAutoAseguradora");
				detalle_datosEmpresas_CNAE();
				detalle_datosEmpresas_Provincia();
				detalle_datosEmpresas_Municipio();

				// Clearing first lets the postal code validator only ever set errors. When it
				// blanks the postal code because no province code is chosen, the property ends
				// with no error at all.
				Detalle.DatosEmpresa.SetPropertyError("CodigoPostal", null);
				validar_DatosEmpresa_CodigoPostal();

				// Each required company text uses the same reset-then-require step: a null or
				// empty value gets D0015 with the field's label.
				detalle.DatosEmpresa.SetPropertyError("RazonSocial", null);
				if (string.IsNullOrEmpty(detalle.DatosEmpresa.RazonSocial)) Detalle.DatosEmpresa.SetPropertyError("RazonSocial", MensajesUsuario.ObtenerMensajeFuncional("D0015", "La Razón Social"));
				// This is a data change, not a check. When AutoAseguradora is true, the signature
				// entity's description is overwritten with the company name. It is skipped when
				// DatosFirma has no Entidad.
				if (Detalle.DatosEmpresa.AutoAseguradora && Detalle.DatosFirma.Entidad != null) Detalle.DatosFirma.Entidad.Descripcion = Detalle.DatosEmpresa.RazonSocial;

				detalle.DatosEmpresa.SetPropertyError("DesCNAE", null);
				if (string.IsNullOrEmpty(detalle.DatosEmpresa.DesCNAE)) Detalle.DatosEmpresa.SetPropertyError("DesCNAE", MensajesUsuario.ObtenerMensajeFuncional("D0015", "El Texto de la Actividad Económica Ppal."));

				detalle.DatosEmpresa.SetPropertyError("Domicilio", null);
				if (string.IsNullOrEmpty(detalle.DatosEmpresa.Domicilio)) Detalle.DatosEmpresa.SetPropertyError("Domicilio", MensajesUsuario.ObtenerMensajeFuncional("D0015", "El Domicilio"));

				detalle.DatosEmpresa.SetPropertyError("Telefono", null);
				if (string.IsNullOrEmpty(detalle.DatosEmpresa.Telefono)) Detalle.DatosEmpresa.SetPropertyError("Telefono", MensajesUsuario.ObtenerMensajeFuncional("D0015", "La Teléfono"));
		
				detalle_datosEmpresas_ValidarPropertyChanged("ContrataSubcontrata");
				detalle_datosEmpresas_ValidarPropertyChanged("ETT");
				detalle_datosEmpresas_ValidarPropertyChanged("Cif");

				Validar_CoincideDatosEmpresa();
				
				detalle_datosLugar_ValidarPropertyChanged("Lugar");
				detalle_datosLugar_ValidarPropertyChanged("CccCentro");
				detalle_datosLugar_ValidarPropertyChanged("RazonSocialCentro");
				detalle_datosLugar_ValidarPropertyChanged("DomicilioCentro");
				detalle_datosLugar_ValidarPropertyChanged("CodigoPostalCentro");
				detalle_datosLugar_ValidarPropertyChanged("ProvinciaCentro");
				detalle_datosLugar_ValidarPropertyChanged("MunicipioCentro");
				detalle_datosLugar_ValidarPropertyChanged("TelefonoCentro");
				detalle_datosLugar_ValidarPropertyChanged("PlantillaCentro");
				detalle_datosLugar_ValidarPropertyChanged("DesCNAECentro");
				detalle_datosLugar_ValidarPropertyChanged("CNAE");
				detalle_datosLugar_ValidarPropertyChanged("CIFOtraEmpresa");
				
				// FechaBaja is reset and then required outright. The Situacion and Tipo branches
				// below test the same missing value, so they can only set this same D0015 message
				// again.
				Detalle.DatosAccidente.SetPropertyError("FechaBaja", null);
				if (!detalle.DatosAccidente.FechaBaja.HasValue) detalle.DatosAccidente.SetPropertyError("FechaBaja", MensajesUsuario.ObtenerMensajeFuncional("D0015", "La Fecha de Baja"));

				if (!string.IsNullOrEmpty(Detalle.DatosTrabajador.Situacion))
				{
					if (Detalle.DatosTrabajador.Situacion == "3" || Detalle.DatosTrabajador.Situacion == "4")
					{
						if (!string.IsNullOrEmpty(Detalle.DatosCabecera.Tipo))
						{
							if (Detalle.DatosCabecera.Tipo == "2")
							{
								if (!Detalle.DatosAccidente.FechaBaja.HasValue) Detalle.DatosAccidente.SetPropertyError("FechaBaja", MensajesUsuario.ObtenerMensajeFuncional("D0015", "La Fecha de Baja"));
							}
						}
					}
					else if (Detalle.DatosTrabajador.Situacion == "1" || Detalle.DatosTrabajador.Situacion == "2")
					{
						if (!string.IsNullOrEmpty(Detalle.DatosCabecera.Tipo))
						{
							if (Detalle.DatosCabecera.Tipo == "2")
							{
								if (!Detalle.DatosAccidente.FechaBaja.HasValue) Detalle.DatosAccidente.SetPropertyError("FechaBaja", MensajesUsuario.ObtenerMensajeFuncional("D0015", "La Fecha de Baja"));
							}
						}
					}
				}
				// A FechaBaja that is present but later than now, or earlier than the fixed lower
				// bound in the code, gets AD072. For example, a date one day in the future fails
				// here. Only a present date can reach this, so it never replaces the D0015 set
				// above.
				if (detalle.DatosAccidente.FechaBaja.HasValue && (detalle.DatosAccidente.FechaBaja.Value > DateTime.Now || detalle.DatosAccidente.FechaBaja.Value  < new DateTime(2003,1,1))) Detalle.DatosAccidente.SetPropertyError("FechaBaja", MensajesUsuario.ObtenerMensajeFuncional("AD072"));
				
				detalle_datosAccidente_ValidarPropertyChanged("FechaAccidente");
				detalle_datosAccidente_ValidarPropertyChanged("HoraDia");
				detalle_datosAccidente_ValidarPropertyChanged("HoraTrabajo");
				detalle_datosAccidente_ValidarPropertyChanged("DesAccidente");
				detalle_datosAccidente_ValidarPropertyChanged("TipoLugar");
				detalle_datosAccidente_ValidarPropertyChanged("TipoTrabajo");
				detalle_datosAccidente_ValidarPropertyChanged("ActFisica");
				detalle_datosAccidente_ValidarPropertyChanged("Desviacion");
				detalle_datosAccidente_ValidarPropertyChanged("FormaLesion");
				detalle_datosAccidente_ValidarPropertyChanged("AgenteCausante");
				detalle_datosAccidente_ValidarPropertyChanged("CodTipoLugar");
				detalle_datosAccidente_ValidarPropertyChanged("CodTipoTrabajo");
				detalle_datosAccidente_ValidarPropertyChanged("CodAccDes");
				detalle_datosAccidente_ValidarPropertyChanged("CodActFisica");
				detalle_datosAccidente_ValidarPropertyChanged("CodAgenteMaterialAF");
				detalle_datosAccidente_ValidarPropertyChanged("CodAgenteMaterialDesv");
				detalle_datosAccidente_ValidarPropertyChanged("CodFormaLesion");
				detalle_datosAccidente_ValidarPropertyChanged("CodAgenteCausante");
			
				ValidacionSinCalculos_DatosEconomicos();

				detalle_datosAsistenciales_ValidarPropertyChanged("Lesion");
				detalle_datosAsistenciales_ValidarPropertyChanged("GradoLesion");
				detalle_datosAsistenciales_ValidarPropertyChanged("ParteCuerpo");
				detalle_datosAsistenciales_ValidarPropertyChanged("TipoAsistencia");
				detalle_datosfirma_ValidarPropertyChanged("Nombre");
				detalle_datosfirma_ValidarPropertyChanged("EnCalidad");
				detalle_datosfirma_ValidarPropertyChanged("LugarExpedicion");
				detalle_datosfirma_ValidarPropertyChanged("FechaExpedicion");
				detalle_datosfirma_ValidarPropertyChanged("Entidad");
				detalle_datosfirma_ValidarPropertyChanged("NumExpediente");
			}
			else
			{
				// For a new report only the company CIF is checked, and the place section raises a
				// change notification. No other field gets an error in this pass.
				detalle_datosEmpresas_ValidarPropertyChanged("Cif");
				Detalle.DatosLugar.RaisePropertyChanged("CIFOtraEmpresa ");
			}
		}

		#region Listeners Detalle

		/// <summary>
		/// Shared listener. It ignores propertyName and refreshes which controls are enabled and
		/// then which are visible.
		/// </summary>
		public void detalle_ValidarPropertyChanged(string propertyName)
		{
			HabilitarDeshabilitarControler();
			MostrarOcultarControler();
		}

		/// <summary>
		/// Only the first failing check sets an error. Nothing is cleared here, so a valid date
		/// leaves any earlier error in place. The age window runs from 75 to 14 years before today.
		/// Someone born 13 years ago gets AD074, while someone born 30 years ago moves on to the
		/// start-date and accident-date checks. FechaMinima, 90 years before the accident, stays
		/// null and is skipped when there is no accident date.
		/// </summary>
		private void validar_DatosTrabajador_FechaNacimiento()
		{
			DateTime? FechaMinima = null;
			DateTime? FechaMinimaTrabajador = DateTime.Now.AddYears(-75).Date;
			DateTime? FechaMaximaTrabajador = DateTime.Now.AddYears(-14).Date;
			if (Detalle.DatosAccidente.FechaAccidente != null)FechaMinima = Detalle.DatosAccidente.FechaAccidente.Value.AddYears(-90).Date;

			if (Detalle.DatosTrabajador.FechaNacimiento != null)
			{
				if (Detalle.DatosTrabajador.FechaNacimiento.Value.Date < FechaMinimaTrabajador || Detalle.DatosTrabajador.FechaNacimiento.Value.Date > FechaMaximaTrabajador)
				{
					Detalle.DatosTrabajador.SetPropertyError("FechaNacimiento", MensajesUsuario.ObtenerMensajeFuncional("AD074"));
				}
				else if(Detalle.DatosTrabajador.FechaIngreso != null &&  Detalle.DatosTrabajador.FechaNacimiento.Value.Date > Detalle.DatosTrabajador.FechaIngreso.Value.Date)
				{
					Detalle.DatosTrabajador.SetPropertyError("FechaNacimiento", MensajesUsuario.ObtenerMensajeFuncional("AD119"));
				}
				else if (Detalle.DatosAccidente.FechaAccidente != null && Detalle.DatosTrabajador.FechaNacimiento.Value.Date > Detalle.DatosAccidente.FechaAccidente.Value.Date)
				{
					Detalle.DatosTrabajador.SetPropertyError("FechaNacimiento", MensajesUsuario.ObtenerMensajeFuncional("AD124"));
				}
				else if (FechaMinima != null && Detalle.DatosTrabajador.FechaNacimiento.Value.Date < FechaMinima)
				{
					Detalle.DatosTrabajador.SetPropertyError("FechaNacimiento", MensajesUsuario.ObtenerMensajeFuncional("AD125"));
				}
			}
		}

		/// <summary>
		/// The Codigo error is reset to an empty string. A code with no description gets AD058. A
		/// missing code gets D0015. When the nationality equals NacionalidadEspañola and an IPF
		/// type is set, NIE gives AD117 and PAS gives AD118, and any other type passes. A
		/// non-matching nationality with a code passes.
		/// </summary>
		private void validar_DatosTrabajador_Nacionalidad()
		{
			Detalle.DatosTrabajador.Nacionalidad.SetPropertyError("Codigo", "");

			if (Detalle.DatosTrabajador.Nacionalidad != null && !string.IsNullOrEmpty(Detalle.DatosTrabajador.Nacionalidad.Codigo) && string.IsNullOrEmpty(Detalle.DatosTrabajador.Nacionalidad.Descripcion))
			{
				Detalle.DatosTrabajador.Nacionalidad.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("AD058"));
			}
			else
			{
				if (Detalle.DatosTrabajador.IPF != null && Detalle.DatosTrabajador.IPF.TipoIPF.HasValue && Detalle.DatosTrabajador.Nacionalidad != null && !string.IsNullOrEmpty(Detalle.DatosTrabajador.Nacionalidad.Codigo) && Detalle.DatosTrabajador.Nacionalidad.Codigo.Equals(NacionalidadEspañola))
				{
					//Tipo IPF 	   -	Nacionalidad
					//6	Temporal	-	No española
					//2	Definitivo	-	No española
					if (Detalle.DatosTrabajador.IPF.TipoIPF.Value == (int)FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones.TipoIPF.NIE)
					{
						Detalle.DatosTrabajador.Nacionalidad.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("AD117"));
					}
					else if (Detalle.DatosTrabajador.IPF.TipoIPF.Value == (int)FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones.TipoIPF.PAS)
					{
						Detalle.DatosTrabajador.Nacionalidad.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("AD118"));
					}
				}
				else if (Detalle.DatosTrabajador.Nacionalidad == null || string.IsNullOrEmpty(Detalle.DatosTrabajador.Nacionalidad.Codigo))
				{
					Detalle.DatosTrabajador.Nacionalidad.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("D0015", "La Nacionalidad"));
				}
			}
		}
		
		/// <summary>
		/// The first failing check wins, and no error is cleared. The start date must be no earlier
		/// than 55 years ago and no later than today. A date after the accident or before birth
		/// also gets AD073. Only a FechaBaja earlier than the start date gives the separate AD127.
		/// </summary>
		private void validar_DatosTrabajador_FechaIngreso()
		{
			DateTime? FechaMinimaTrabajador = DateTime.Now.AddYears(-55).Date;

			if (Detalle.DatosTrabajador.FechaIngreso != null && ( Detalle.DatosTrabajador.FechaIngreso.Value.Date < FechaMinimaTrabajador || Detalle.DatosTrabajador.FechaIngreso.Value.Date > DateTime.Now.Date))
			{
				Detalle.DatosTrabajador.SetPropertyError("FechaIngreso", MensajesUsuario.ObtenerMensajeFuncional("AD073"));
			}
			else if (Detalle.DatosAccidente.FechaAccidente != null && Detalle.DatosTrabajador.FechaIngreso != null && Detalle.DatosTrabajador.FechaIngreso.Value > Detalle.DatosAccidente.FechaAccidente.Value)
			{
				Detalle.DatosTrabajador.SetPropertyError("FechaIngreso", MensajesUsuario.ObtenerMensajeFuncional("AD073"));
			}
			else if (Detalle.DatosTrabajador.FechaNacimiento != null && Detalle.DatosTrabajador.FechaIngreso != null && Detalle.DatosTrabajador.FechaIngreso.Value.Date < Detalle.DatosTrabajador.FechaNacimiento.Value.Date)
			{
				Detalle.DatosTrabajador.SetPropertyError("FechaIngreso", MensajesUsuario.ObtenerMensajeFuncional("AD073"));
			}
			else if (Detalle.DatosAccidente.FechaBaja != null && Detalle.DatosTrabajador.FechaIngreso != null && Detalle.DatosAccidente.FechaBaja.Value.Date < Detalle.DatosTrabajador.FechaIngreso.Value.Date)
			{
				Detalle.DatosTrabajador.SetPropertyError("FechaIngreso", MensajesUsuario.ObtenerMensajeFuncional("AD127"));
			}
		}

		/// <summary>
		/// The Codigo error is reset to null. A missing code gets D0015. A code with no
		/// description, or equal to "07", gets AD058. Only other described codes reach the
		/// accident-date rule.
		/// </summary>
		private void validar_DatosTrabajador_RegimenSS()
		{
			Detalle.DatosTrabajador.RegimenSS.SetPropertyError("Codigo", null);

			if (Detalle.DatosTrabajador.RegimenSS != null && !string.IsNullOrEmpty(Detalle.DatosTrabajador.RegimenSS.Codigo ))
			{
				if ( string.IsNullOrEmpty(Detalle.DatosTrabajador.RegimenSS.Descripcion) || Detalle.DatosTrabajador.RegimenSS.Codigo == "07")
				{
					Detalle.DatosTrabajador.RegimenSS.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("AD058"));
				}
				else
				{
					//Regimen SS en función  del Accidente
					validar_DatosTrabajador_RegimenSS_CON_Fecha_Accidente();
				}
			}
			else
			{
				Detalle.DatosTrabajador.RegimenSS.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("D0015", "El Regimen SS"));
			}
		}
		/// <summary>
		/// The error is reset to null. The two contract checks exclude each other: the first needs
		/// a code and the second needs none.
		/// </summary>
		private void validar_DatosTrabajador_TipoContrato()
		{
			Detalle.DatosTrabajador.TipoContrato.SetPropertyError("Codigo" , null);
			if (Detalle.DatosTrabajador.TipoContrato != null && !string.IsNullOrEmpty(Detalle.DatosTrabajador.TipoContrato.Codigo) && string.IsNullOrEmpty(Detalle.DatosTrabajador.TipoContrato.Descripcion))
			{
				Detalle.DatosTrabajador.TipoContrato.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("AD058"));
			}

			// A contract is required unless Situacion is "3" or "4". A null or empty Situacion
			// matches neither, so it still requires a contract.
			if ((Detalle.DatosTrabajador.TipoContrato == null || string.IsNullOrEmpty(Detalle.DatosTrabajador.TipoContrato.Codigo)) && (Detalle.DatosTrabajador.Situacion != "3" && Detalle.DatosTrabajador.Situacion != "4"))
			{
				Detalle.DatosTrabajador.TipoContrato.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("D0015", "El Tipo de Contrato"));
			}
			
			Detalle.DatosEmpresa.SetPropertyError("Plantilla", "");
			// Unlike the contract rule, Plantilla is required only when Situacion is set. A null
			// Situacion leaves Plantilla without an error.
			if (!string.IsNullOrEmpty(Detalle.DatosTrabajador.Situacion) && Detalle.DatosTrabajador.Situacion != "3" && Detalle.DatosTrabajador.Situacion != "4" && !Detalle.DatosEmpresa.Plantilla.HasValue)
			{
				Detalle.DatosEmpresa.SetPropertyError("Plantilla", MensajesUsuario.ObtenerMensajeFuncional("D0015", "La Plantilla"));		
			}

		}
		/// <summary>
		/// Adds AD113 when all of these hold: regime "05" or "07", Lugar "4", and an accident date
		/// before the fixed cutoff. It never clears the error. Any null along the chain skips the
		/// error.
		/// </summary>
		private void validar_DatosTrabajador_RegimenSS_CON_Fecha_Accidente()
		{ 
			if( Detalle.DatosTrabajador.RegimenSS != null 
				&& !string.IsNullOrEmpty(Detalle.DatosTrabajador.RegimenSS.Codigo) 
				&& (Detalle.DatosTrabajador.RegimenSS.Codigo.Equals("05") || Detalle.DatosTrabajador.RegimenSS.Codigo.Equals("07")) 
				&& Detalle.DatosLugar != null && Detalle.DatosLugar.Lugar != null && Detalle.DatosLugar.Lugar == "4"
				&& Detalle.DatosAccidente != null
				&& Detalle.DatosAccidente.FechaAccidente != null
				&& Detalle.DatosAccidente.FechaAccidente.Value < new DateTime(2007, 10, 13)
				)
			{
				Detalle.DatosTrabajador.RegimenSS.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("AD113"));
			}
		}

		/// <summary>
		/// The postal code, left-padded to five digits, must start with the province code. For
		/// example, "8001" becomes "08001", whose prefix "08" matches province "08". The check is
		/// skipped when the province has no description. With no province code the postal code is
		/// blanked. An empty postal code is not an error here.
		/// </summary>
		private void validar_DatosTrabajador_CodigoPostal()
		{
			// This calls Equals on Provincia.Codigo, so it assumes a code whenever a description
			// is present.
			if (!string.IsNullOrEmpty(Detalle.DatosTrabajador.CodigoPostal) && Detalle.DatosTrabajador.Provincia != null && !string.IsNullOrEmpty(Detalle.DatosTrabajador.Provincia.Descripcion) && !Detalle.DatosTrabajador.Provincia.Codigo.Equals(Detalle.DatosTrabajador.CodigoPostal.PadLeft(5, '0').Substring(0, 2)))
			{
				Detalle.DatosTrabajador.SetPropertyError("CodigoPostal", MensajesUsuario.ObtenerMensajeFuncional("AD058"));
			}
			else if (Detalle.DatosTrabajador.Provincia == null || string.IsNullOrEmpty(Detalle.DatosTrabajador.Provincia.Codigo))
			{
				Detalle.DatosTrabajador.CodigoPostal = "";
			}
				
		}
		/// <summary>
		/// An incomplete CCC that already has a province or sequence gets AD152. A complete one
		/// that fails ValidarCCCAyudaDelta also gets AD152. An incomplete CCC with neither part
		/// gets no error. No error is cleared here.
		/// </summary>
		private void validar_DatosEmpresa_CCC()
		{
			if (Detalle.DatosEmpresa.Ccc != null)
			{
				if (Detalle.DatosEmpresa.Ccc.EstaIncompleto() && (Detalle.DatosEmpresa.Ccc.Provincia.HasValue || Detalle.DatosEmpresa.Ccc.Secuencia.HasValue))
				{
					Detalle.DatosEmpresa.SetPropertyError("Ccc", MensajesUsuario.ObtenerMensajeFuncional("AD152"));
				}
				else if (!Detalle.DatosEmpresa.Ccc.EstaIncompleto() && !CCC.ValidarCCCAyudaDelta(Detalle.DatosEmpresa.Ccc.ToStringSinBarras())) //Si contiene el CCC evaluamos si es válido
				{
					Detalle.DatosEmpresa.SetPropertyError("Ccc", MensajesUsuario.ObtenerMensajeFuncional("AD152")); //Ha indicado un CCC erroneo
				}
				else if (!Detalle.DatosEmpresa.Ccc.EstaIncompleto() && CCC.ValidarCCCAyudaDelta(Detalle.DatosEmpresa.Ccc.ToStringSinBarras()) && Detalle.DatosEmpresa.Provincia != null && !String.IsNullOrEmpty(Detalle.DatosEmpresa.Provincia.Codigo) && !Detalle.DatosEmpresa.Ccc.Provincia.Value.ToString().PadLeft(2, '0').Equals(Detalle.DatosEmpresa.Provincia.Codigo))
				{
					Detalle.DatosEmpresa.SetPropertyError("Ccc", MensajesUsuario.ObtenerMensajeFuncional("AD145"));
				}
			}
		}
		/// <summary>
		/// This works like the worker check, with the same prefix rule and padding. Here an empty
		/// postal code is required and gets D0015.
		/// </summary>
		private void validar_DatosEmpresa_CodigoPostal()
		{
			if (!string.IsNullOrEmpty(Detalle.DatosEmpresa.CodigoPostal) && Detalle.DatosEmpresa.Provincia != null && !string.IsNullOrEmpty(Detalle.DatosEmpresa.Provincia.Codigo) && !string.IsNullOrEmpty(Detalle.DatosEmpresa.Provincia.Descripcion) && !Detalle.DatosEmpresa.Provincia.Codigo.Equals(Detalle.DatosEmpresa.CodigoPostal.PadLeft(5, '0').Substring(0, 2)))
			{
				Detalle.DatosEmpresa.SetPropertyError("CodigoPostal", MensajesUsuario.ObtenerMensajeFuncional("AD058"));
			}
			else if (string.IsNullOrEmpty(Detalle.DatosEmpresa.CodigoPostal))
			{
				Detalle.DatosEmpresa.SetPropertyError("CodigoPostal", MensajesUsuario.ObtenerMensajeFuncional("D0015", "El Código Postal"));
			}
			else if (Detalle.DatosEmpresa.Provincia == null || string.IsNullOrEmpty(Detalle.DatosEmpresa.Provincia.Codigo))
			{
				Detalle.DatosEmpresa.CodigoPostal = "";
			}
		}

		/// <summary>
		/// At least one of ViaPublica, CalleNumero or OtroLugar must be filled. Any one of them
		/// filled clears the error on all three. When all three are empty, each of the three gets
		/// AD154.
		/// </summary>
		private void validar_DatosLugar_Calle_Via_Otro()
		{
			if (!string.IsNullOrEmpty(detalle.DatosLugar.ViaPublica) ||
				!string.IsNullOrEmpty(detalle.DatosLugar.CalleNumero)  ||
				!string.IsNullOrEmpty(detalle.DatosLugar.OtroLugar) ) 
			{
				Detalle.DatosLugar.SetPropertyError("ViaPublica", "");
				Detalle.DatosLugar.SetPropertyError("CalleNumero", "");
				Detalle.DatosLugar.SetPropertyError("OtroLugar", "");
			}
			else
			{
				if (string.IsNullOrEmpty(detalle.DatosLugar.ViaPublica)) Detalle.DatosLugar.SetPropertyError("ViaPublica", MensajesUsuario.ObtenerMensajeFuncional("AD154"));
				if (string.IsNullOrEmpty(detalle.DatosLugar.CalleNumero)) Detalle.DatosLugar.SetPropertyError("CalleNumero", MensajesUsuario.ObtenerMensajeFuncional("AD154"));
				if (string.IsNullOrEmpty(detalle.DatosLugar.OtroLugar)) Detalle.DatosLugar.SetPropertyError("OtroLugar", MensajesUsuario.ObtenerMensajeFuncional("AD154"));
			}
		}

		/// <summary>
		/// Same CCC checks as the company, giving AD152 for partial or invalid values. There is no
		/// province comparison, and no error is cleared.
		/// </summary>
		private void validar_DatosLugar_CCC()
		{
			if (Detalle.DatosLugar.CccCentro != null)
			{
				if (Detalle.DatosLugar.CccCentro.EstaIncompleto() && (Detalle.DatosLugar.CccCentro.Provincia.HasValue || Detalle.DatosLugar.CccCentro.Secuencia.HasValue))
				{
					Detalle.DatosLugar.SetPropertyError("CccCentro", MensajesUsuario.ObtenerMensajeFuncional("AD152"));
				}
				else if (!Detalle.DatosLugar.CccCentro.EstaIncompleto() && !CCC.ValidarCCCAyudaDelta(Detalle.DatosLugar.CccCentro.ToStringSinBarras())) //Si contiene el CCC evaluamos si es válido
				{
					Detalle.DatosLugar.SetPropertyError("CccCentro", MensajesUsuario.ObtenerMensajeFuncional("AD152")); //Ha indicado un CCC erroneo
				}
			}
		}
			#endregion Listeners Detalle
	}
}
