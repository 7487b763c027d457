/*
 * Holds a set of header values (status, remittance date, code and format, type, month and year) as
 * a serializable data contract built on EntityBase. Each setter ignores a value equal to the
 * current one; otherwise it stores the value and raises both a change and a validation
 * notification for that property. GetValidationError first returns any message stored for the
 * property through SetPropertyError, and only when there is none applies the built-in checks.
 * Clonar builds a new instance from the seven values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using FENLARO.Comun.Delta.Fachada.MensajesUsuario;

namespace FENLARO.Accidentes.AyudaDelta.Entities.Comunes
{
    [Serializable]
    [DataContract]
	public class Cabecera : EntityBase
	{
        /// <summary>
        /// Error messages keyed by property name, null until SetPropertyError first runs. It has no
        /// DataMember attribute, so data-contract serialization leaves it out.
        /// </summary>
        public Hashtable ListaMensajesErrorEnPropiedades { get; set; }
        #region Attributes
               
		private string estadoParte;                 
		private DateTime? fechaRemision;                 
		private string codigoRemision;                 
		private string formatoRemision;                 
		private string tipo;                 
		private int? mes;                 
		private int? anio;                 
		#endregion
				
		#region Constructors
        public Cabecera()
		{
		}
         #endregion
		#region Properties
               
		[DataMember]
		public string EstadoParte
		{                
			get 
			{                
				return estadoParte;
			}   
			
			set 
			{         
				// Assigning the current value again returns here with no notifications. For the
				// nullable fields, null compared with null also counts as equal. Every setter
				// below follows the same pattern.
				if(value == estadoParte)                    
					return;
               
				estadoParte = value;
				RaisePropertyChanged("EstadoParte");
				RaiseValidarPropertyChanged("EstadoParte");
			}         
		}                
		[DataMember]
		public DateTime? FechaRemision
		{                
			get 
			{                
				return fechaRemision;
			}   
			
			set 
			{         
				if(value == fechaRemision)                    
					return;
               
				fechaRemision = value;
				RaisePropertyChanged("FechaRemision");
				RaiseValidarPropertyChanged("FechaRemision");
			}         
		}                
		[DataMember]
		public string CodigoRemision
		{                
			get 
			{                
				return codigoRemision;
			}   
			
			set 
			{         
				if(value == codigoRemision)                    
					return;
               
				codigoRemision = value;
				RaisePropertyChanged("CodigoRemision");
				RaiseValidarPropertyChanged("CodigoRemision");
			}         
		}                
		[DataMember]
		public string FormatoRemision
		{                
			get 
			{                
				return formatoRemision;
			}   
			
			set 
			{         
				if(value == formatoRemision)                    
					return;
               
				formatoRemision = value;
				RaisePropertyChanged("FormatoRemision");
				RaiseValidarPropertyChanged("FormatoRemision");
			}         
		}                
		[DataMember]
		public string Tipo
		{                
			get 
			{                
				return tipo;
			}   
			
			set 
			{         
				if(value == tipo)                    
					return;
               
				tipo = value;
				RaisePropertyChanged("Tipo");
				RaiseValidarPropertyChanged("Tipo");
			}         
		}                
		[DataMember]
		public int? Mes
		{                
			get 
			{                
				return mes;
			}   
			
			set 
			{         
				if(value == mes)                    
					return;
               
				mes = value;
				RaisePropertyChanged("Mes");
				RaiseValidarPropertyChanged("Mes");
			}         
		}                
		[DataMember]
		public int? Anio
		{                
			get 
			{                
				return anio;
			}   
			
			set 
			{         
				if(value == anio)                    
					return;
               
				anio = value;
				RaisePropertyChanged("Anio");
				RaiseValidarPropertyChanged("Anio");
			}         
		}         
		#endregion

        #region Overrides

        /// <summary>
        /// Names the seven properties handed to EntityBase. Each string matches the name its setter
        /// passes to the notifications.
        /// </summary>
        protected override IEnumerable<string> PropertyNames
        {
            get
            {
                return new string[] {
					"EstadoParte", "FechaRemision", "CodigoRemision", "Tipo", "Mes", "Anio", "FormatoRemision"
				};
            }
        }

        /// <summary>
        /// A blank or null name gives null. A non-null stored message is returned trimmed, so
        /// SetPropertyError("Mes", "  bad  ") yields "bad" even though Mes has no built-in check.
        /// Otherwise the switch decides, and an empty string means no error.
        /// </summary>
        protected override string GetValidationError(string propertyName)
        {
            if (string.IsNullOrWhiteSpace(propertyName))
                return null;

            if (ListaMensajesErrorEnPropiedades != null &&
                ListaMensajesErrorEnPropiedades.ContainsKey(propertyName) &&
                ListaMensajesErrorEnPropiedades[propertyName] != null)
            {
                return ListaMensajesErrorEnPropiedades[propertyName].ToString().Trim();
            }
            else
            {

                switch (propertyName)
                {
                    case "EstadoParte":
                        break;
                    case "FechaRemision":
                        break;
                    case "CodigoRemision":
                        break;
                    case "Tipo":
                        // Tipo is the only property with a built-in check. Null or "" returns
                        // functional message D0015 with the field label. A whitespace-only value
                        // such as "  " passes, because IsNullOrEmpty is used rather than
                        // IsNullOrWhiteSpace.
                        if (string.IsNullOrEmpty(this.Tipo))
                            return MensajesUsuario.Current.ObtenerMensajeFuncional("D0015", new string[] { "El Tipo de Parte" });
                        break;
                    case "Mes":
                        break;
                    case "Anio":
                            
                        break;
                    default:
                            
                        break;
                }

                // Here an empty string, not null, marks a valid value. A null is returned only for
                // a blank property name.
                return string.Empty;
            }
        }

        #endregion
        #region Clone
        /// <summary>
        /// Copies the seven values through the setters, so the new object raises notifications for
        /// each value that differs from the defaults. ListaMensajesErrorEnPropiedades is not
        /// copied, so the clone starts with no stored errors. A null argument fails with a
        /// NullReferenceException at the first read.
        /// </summary>
        public static Cabecera Clonar(Cabecera detalle)
        {
            Cabecera oCabecera = new Cabecera();
            oCabecera.EstadoParte = detalle.EstadoParte;
            oCabecera.FechaRemision = detalle.FechaRemision;
            oCabecera.CodigoRemision = detalle.CodigoRemision;
            oCabecera.FormatoRemision = detalle.FormatoRemision;
            oCabecera.Tipo = detalle.Tipo;
            oCabecera.Mes = detalle.Mes;
            oCabecera.Anio = detalle.Anio;
            return oCabecera;
        }
        #endregion
        /// <summary>
        /// Creates the table on first use, then adds or replaces the message for the name. Storing
        /// a null ErrorMsg makes GetValidationError fall back to the built-in checks, because it
        /// skips null entries. Nothing in this class removes entries.
        /// </summary>
        public void SetPropertyError(string propertyName, string ErrorMsg)
        {
            if (ListaMensajesErrorEnPropiedades == null)
                ListaMensajesErrorEnPropiedades = new Hashtable();


            if (ListaMensajesErrorEnPropiedades.ContainsKey(propertyName))
                ListaMensajesErrorEnPropiedades[propertyName] = ErrorMsg;
            else
                ListaMensajesErrorEnPropiedades.Add(propertyName, ErrorMsg);

            // Raises only the change notification, not the validation one the setters raise.
            RaisePropertyChanged(propertyName);
        }

    }
}
