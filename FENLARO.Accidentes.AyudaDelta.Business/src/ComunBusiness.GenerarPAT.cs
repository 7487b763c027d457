using System;
using System.Linq;
using System.Text;

using FENLARO.Accidentes.AyudaDelta.Data;
using FENLARO.Accidentes.AyudaDelta.Entities;
using FENLARO.Comun.Exceptions.Data;
using FENLARO.Comun.Exceptions.Business;
using Fenlaro.Comun.Delta.FuenteDatos.Relacional;
using System.ComponentModel;
using System.Threading;
using FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones;
using FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using FENLARO.Accidentes.AyudaDelta.Entities.Parametros;


namespace FENLARO.Accidentes.AyudaDelta.Business
{
    public partial class ComunBusiness
    {
        #region Atributos

        /// <summary>
        /// This must be set before GenerarPAT runs with format "2", because the header reads it
        /// without a null check.
        /// </summary>
        private ParametrosDetail parametros;

        #endregion

        #region Metodos privados

        /// <summary>
        /// Metodo que obtiene el String de la PAT
        /// </summary>
        /// <param name="lstPartes"></param>
        /// <returns></returns>
        private StringBuilder GenerarPAT(BindingList<ParteAccidenteDetail> lstPartes)
        {
            // Lines are built with Environment.NewLine, so the line ending depends on the platform
            // running the export.
            var exportacion = new StringBuilder();

            try
            {
                //El primer registro del fichero será de cabecera en caso de que el formato sea CAT365:
                if (lstPartes[0].DatosCabecera.FormatoRemision == "2")
                {
                    // The header line is written once, before any report, and only for format "2".
                    // Identifier types get a "0" appended, e.g. type "1" becomes "10". The
                    // document numbers have their dashes removed.
                    exportacion.Append("[AOC]\t");
                    ////03.Tipo identificativo EMPRESA
                    exportacion.Append(!string.IsNullOrEmpty(parametros.TipoEmpresaCAT365) ? parametros.TipoEmpresaCAT365.ToString() + "0" + "\t" : "\t");
                    ////04.Numero identificativo EMPRESA
                    exportacion.Append(parametros.DocuEmpresaCAT365 == null ? "\t" : parametros.DocuEmpresaCAT365.ToStringSinGuiones().Trim() + "\t");
                    ////17.Tipo ident. EMPRESA RESPONSABLE DE LA NOTIFICACIO
                    exportacion.Append(!string.IsNullOrEmpty(parametros.TipoMutuaCAT365) ? parametros.TipoMutuaCAT365.ToString() + "0" + "\t" : "\t");
                    ////18.Numero ident. EMPRESA RESPONSABLE DE LA NOTIFICACIO
                    exportacion.Append(parametros.DocuMutuaCAT365 == null ? "\t" : parametros.DocuMutuaCAT365.ToStringSinGuiones().Trim() + "\t");
                    ////19.Tipo ident. PERSONA QUE COMPLETA LA NOTIFICACIO
                    exportacion.Append(!string.IsNullOrEmpty(parametros.TipoPersonaCAT365) ? parametros.TipoPersonaCAT365.ToString() + "0" + "\t" : "\t");
                    ////20.Numero ident. PERSONA QUE COMPLETA LA NOTIFICACIO
                    exportacion.Append(parametros.DocuPersonaCAT365 == null ? "\t" : parametros.DocuPersonaCAT365.ToStringSinGuiones().Trim() + "\t");
                    // This is the file generation date as ddMMyyyy with no separators. Day 5 of
                    // month 3 gives "0503" followed by the four-digit year.
                    exportacion.Append(System.DateTime.Now.Day.ToString().PadLeft(2, '0') + DateTime.Now.Month.ToString().PadLeft(2, '0') + DateTime.Now.Year.ToString() + "\t");
                    ////21.Numero de DAT reflejadas en el fichero
                    exportacion.Append(lstPartes.Count + "\t");
                    ////24.Tipo de registro del fichero
                    exportacion.Append("1" + "\t");
                    ////Fin linea
                    exportacion.Append(Environment.NewLine);
                }
                // Each report produces exactly one line, and every field ends with a tab,
                // including the last one before the line break.
                foreach (ParteAccidenteDetail item in lstPartes)
                {
                    //En formato CAT365 cada parte va precedido de un registro de datos:
                    if (lstPartes[0].DatosCabecera.FormatoRemision == "2")
                    {
                        // Each report in format "2" is preceded by this fixed data line. Its empty
                        // fields, its literal values and the final record type "1" are written
                        // identically for every report.
                        exportacion.Append("[AOC_DATA]\t");
                        exportacion.Append("\t");
                        exportacion.Append("\t");
                        exportacion.Append("\t");
                        exportacion.Append("315" + "\t");
                        exportacion.Append("Pendent de revisió per la mútua" + "\t");
                        exportacion.Append("\t");
                        exportacion.Append("\t");
                        exportacion.Append("\t");
                        //28.Tipo de registro del fichero
                        exportacion.Append("1" + "\t");
                        //Fin linea
                        exportacion.Append(Environment.NewLine);
                        // The report line that follows starts with this tag on the same line. In
                        // other formats the report line has no tag.
                        exportacion.Append("[PAT]\t");
                    }
                    //01.Clave operacion (000000000000)
                    exportacion.Append("000000000000" + "\t");
                    //02.Tipo de mensaje
                    exportacion.Append(item.DatosCabecera.Tipo.ToString() + "\t");
                    //06.Primer apellido del trabajador 
                    exportacion.Append(!string.IsNullOrEmpty(item.DatosTrabajador.Apellido1) ? item.DatosTrabajador.Apellido1.ToString().Trim() + "\t" : "\t");
                    //07.Segundo apellido del trabajador 
                    exportacion.Append(!string.IsNullOrEmpty(item.DatosTrabajador.Apellido2) ? item.DatosTrabajador.Apellido2.ToString().Trim() + "\t" : "\t");
                    //08.Nombre del trabajador                     
                    exportacion.Append(!string.IsNullOrEmpty(item.DatosTrabajador.Nombre) ? item.DatosTrabajador.Nombre.ToString().Trim() + "\t" : "\t");
                    //09.Numero de afiliacion a la Seguridad Social
                    exportacion.Append(((item.DatosTrabajador.Naff.Secuencia == null || string.IsNullOrWhiteSpace(item.DatosTrabajador.Naff.Secuencia.ToString())) ? string.Empty : item.DatosTrabajador.Naff.ToStringSinBarras()) + "\t");

                    //10.Fecha de ingreso en la empresa
                    exportacion.Append(item.DatosTrabajador.FechaIngreso == null ? "\t" :
                        item.DatosTrabajador.FechaIngreso.Value.Day.ToString().PadLeft(2, '0') + item.DatosTrabajador.FechaIngreso.Value.Month.ToString().PadLeft(2, '0') +
                        item.DatosTrabajador.FechaIngreso.Value.Year.ToString() + "\t");
                    //11.Sexo del trabajador
                    exportacion.Append(item.DatosTrabajador.Sexo == "H" ? "H\t" : "M\t");
                    //12.Fecha de nacimiento del trabajador
                    exportacion.Append(item.DatosTrabajador.FechaNacimiento == null ? "\t" :
                        item.DatosTrabajador.FechaNacimiento.Value.Day.ToString().PadLeft(2, '0') + item.DatosTrabajador.FechaNacimiento.Value.Month.ToString().PadLeft(2, '0') + item.DatosTrabajador.FechaNacimiento.Value.Year.ToString() +
                        "\t");
                    //13.Nacionalidad del trabajador
                    exportacion.Append((item.DatosTrabajador.Nacionalidad != null && !string.IsNullOrEmpty(item.DatosTrabajador.Nacionalidad.Codigo)) ? item.DatosTrabajador.Nacionalidad.Codigo + "\t" : "\t");
                    //14.Ejercicio profesional y limitaciones
                    //14.1 Tipo
                    if (item.DatosTrabajador.IPF.TipoIPF.Value == 1)
                    {
                        // The type is written with no separator after it, and the operative key is
                        // appended straight after it as one field, e.g. type 2 with key "AB" gives
                        // "2AB". Values other than 1 and 2 are exported as "6". TipoIPF.Value
                        // throws when the type has no value.
                        exportacion.Append("1");
                    }
                    else if (item.DatosTrabajador.IPF.TipoIPF.Value == 2)
                    {
                        exportacion.Append("2");
                    }
                    else
                    {
                        exportacion.Append("6");
                    }
                    //14.2 Clave operativa del ejercicio profesional denegado
                    exportacion.Append(item.DatosTrabajador.IPF.ClaveIPF.ToString().Trim() + "\t");
                    //15.Situación trabajador (pata los códigos de oficial de estadistica son diferentes)
                    if (item.DatosTrabajador.Situacion == "1")
                    {
                        // Internal codes 1 and 2 pass through, and 3 and 4 are swapped because the
                        // official statistics codes differ. Any other value leaves the field
                        // empty but keeps the separator.
                        exportacion.Append("1\t");
                    }
                    else if (item.DatosTrabajador.Situacion == "2")
                    {
                        exportacion.Append("2\t");
                    }
                    else if (item.DatosTrabajador.Situacion == "3")
                    {
                        exportacion.Append("4\t");
                    }
                    else if (item.DatosTrabajador.Situacion == "4")
                    {
                        exportacion.Append("3\t");
                    }
                    else
                    {
                        exportacion.Append("\t");
                    }

                    //16.Puesto o Ocupación que realiza
                    exportacion.Append(!string.IsNullOrEmpty(item.DatosTrabajador.TextoOcupacion) ? item.DatosTrabajador.TextoOcupacion.ToString().Trim() + "\t" : "\t");
                    //17.Codigo Puesto o Ocupación
                    exportacion.Append((item.DatosTrabajador.CodigoOcupacion != null && !string.IsNullOrEmpty(item.DatosTrabajador.CodigoOcupacion.Codigo) ? item.DatosTrabajador.CodigoOcupacion.Codigo.ToString().Trim() + "\t" : "\t"));
                    //18.Antiguedad
                    //18.1 Numero meses
                    exportacion.Append((item.DatosTrabajador.AntiguedadMeses != null ? item.DatosTrabajador.AntiguedadMeses.ToString().PadLeft(3, '0').Trim() : "000") + "\t");
                    //18.2 Numero dias
                    exportacion.Append((item.DatosTrabajador.AntiguedadDias != null ? item.DatosTrabajador.AntiguedadDias.ToString().PadLeft(2, '0').Trim() : "00") + "\t");
                    //19.Tipo de contrato
                    exportacion.Append((item.DatosTrabajador.TipoContrato != null && !string.IsNullOrEmpty(item.DatosTrabajador.TipoContrato.Codigo) ? item.DatosTrabajador.TipoContrato.Codigo + "\t" : "\t"));
                    //20.Regimen de la Seguridad Social
                    exportacion.Append((item.DatosTrabajador.RegimenSS != null && !string.IsNullOrEmpty(item.DatosTrabajador.RegimenSS.Codigo) ? item.DatosTrabajador.RegimenSS.Codigo + "\t" : "\t"));
                    //21.Convenio colectivo
                    exportacion.Append((!string.IsNullOrEmpty(item.DatosTrabajador.TextoConvenio) ? item.DatosTrabajador.TextoConvenio.ToString().Trim() + "\t" : "\t"));
                    //22.CNAE
                    exportacion.Append((item.DatosTrabajador.CodigoCNAE != null && !string.IsNullOrEmpty(item.DatosTrabajador.CodigoCNAE.Codigo) ? item.DatosTrabajador.CodigoCNAE.Codigo.ToString().Trim() + "\t" : "\t"));
                    //23.Ocupación
                    exportacion.Append((item.DatosTrabajador.Ocupacion != null && !string.IsNullOrEmpty(item.DatosTrabajador.Ocupacion.Codigo) ? item.DatosTrabajador.Ocupacion.Codigo.ToString().Trim() + "\t" : "\t"));
                    //24.Direccion trabajador
                    exportacion.Append((!string.IsNullOrEmpty(item.DatosTrabajador.Domicilio) ? item.DatosTrabajador.Domicilio.ToString().Trim() + "\t" : "\t"));
                    //25.Telefono trabajador
                    exportacion.Append((!string.IsNullOrEmpty(item.DatosTrabajador.Telefono) ? item.DatosTrabajador.Telefono.ToString().Trim() + "\t" : "\t"));
                    //26.Provincia domicilio trabajador
                    exportacion.Append((item.DatosTrabajador.Provincia != null && !string.IsNullOrEmpty(item.DatosTrabajador.Provincia.Codigo) ? item.DatosTrabajador.Provincia.Codigo.ToString().Trim() + "\t" : "\t"));
                    //27.Municipio
                    exportacion.Append((item.DatosTrabajador.Municipio != null && !string.IsNullOrEmpty(item.DatosTrabajador.Municipio.Codigo) ? item.DatosTrabajador.Municipio.Codigo.ToString().Trim() + "\t" : "\t"));
                    //28.Codigo postal
                    exportacion.Append(!string.IsNullOrEmpty(item.DatosTrabajador.CodigoPostal) ? item.DatosTrabajador.CodigoPostal.ToString().Trim().PadLeft(5,'0') + "\t" : "\t");
                    //29.NIF o CCC de la empresa principal
                    exportacion.Append(item.DatosEmpresa.Cif != null && !string.IsNullOrWhiteSpace(item.DatosEmpresa.Cif.Numero) ? item.DatosEmpresa.Cif.ToStringSinGuiones().Trim() + "\t" : "\t");
                    //30.Razon social
                    exportacion.Append(!string.IsNullOrWhiteSpace(item.DatosEmpresa.RazonSocial) ? item.DatosEmpresa.RazonSocial.ToString().Trim() + "\t" : "\t");
                    //31.CCC de la empresa principal
                    exportacion.Append((item.DatosEmpresa.Ccc != null && item.DatosEmpresa.Ccc.Secuencia != null) ? item.DatosEmpresa.Ccc.ToStringSinBarras().Trim() + "\t" : "\t");
                    //32.Descripcion actividad economica
                    exportacion.Append(!string.IsNullOrEmpty(item.DatosEmpresa.DesCNAE) ? item.DatosEmpresa.DesCNAE.ToString().Trim() + "\t" : "\t");
                    //33.Codigo CNAE
                    exportacion.Append((item.DatosEmpresa.CodigoCNAE != null && !string.IsNullOrEmpty(item.DatosEmpresa.CodigoCNAE.Codigo) ? item.DatosEmpresa.CodigoCNAE.Codigo.ToString().Trim() + "\t" : "\t"));
                    //34.Numero de trabajadores (plantilla)
                    exportacion.Append(item.DatosEmpresa.Plantilla != null ? item.DatosEmpresa.Plantilla.Value.ToString().Trim() + "\t" : "\t");
                    //35.Domiclio social
                    exportacion.Append(!string.IsNullOrEmpty(item.DatosEmpresa.Domicilio) ? item.DatosEmpresa.Domicilio.ToString().Trim() + "\t" : "\t");
                    //36.Provincia
                    exportacion.Append((item.DatosEmpresa.Provincia != null && !string.IsNullOrEmpty(item.DatosEmpresa.Provincia.Codigo) ? item.DatosEmpresa.Provincia.Codigo.ToString().Trim() + "\t" : "\t"));
                    //37.Municipio
                    exportacion.Append((item.DatosEmpresa.Municipio != null && !string.IsNullOrEmpty(item.DatosEmpresa.Municipio.Codigo) ? item.DatosEmpresa.Municipio.Codigo.ToString().Trim() + "\t" : "\t"));
                    //38.Codigo postal
                    exportacion.Append(!string.IsNullOrEmpty(item.DatosEmpresa.CodigoPostal) ? item.DatosEmpresa.CodigoPostal.ToString().Trim().PadLeft(5,'0') + "\t" : "\t");
                    //39.Telefono principal en contacto con MATEPSS    
                    exportacion.Append(!string.IsNullOrEmpty(item.DatosEmpresa.Telefono) ? item.DatosEmpresa.Telefono.ToString().Trim() + "\t" : "\t");
                    //40.Entrada de contrata-subcontrata
                    exportacion.Append(item.DatosEmpresa.ContrataSubcontrata == null ? "\t" : (item.DatosEmpresa.ContrataSubcontrata.Value ? "1" : "0") + "\t");
                    //41.ETT
                    exportacion.Append(item.DatosEmpresa.ETT == null ? "\t" : (item.DatosEmpresa.ETT.Value ? "1" : "0") + "\t");
                    //42.Entrada prestacion servicio para cesion personal
                    exportacion.Append((item.DatosEmpresa.PAsucionPersonal ? "1" : "0") + "\t");
                    //43.Entrada pluralidad actividad empresarial propia
                    exportacion.Append((item.DatosEmpresa.PPropia ? "1" : "0") + "\t");
                    //44.Entrada pluralidad actividad empresarial ajena
                    exportacion.Append((item.DatosEmpresa.PAjena ? "1" : "0") + "\t");
                    //45.Entrada pluralidad trabajador designado
                    exportacion.Append((item.DatosEmpresa.PTrabajadorDesignado ? "1" : "0") + "\t");
                    //46.Entrada plan prevencion mancomunado
                    exportacion.Append((item.DatosEmpresa.PMancomunado ? "1" : "0") + "\t");
                    //47.Entrada ninguna
                    exportacion.Append((item.DatosEmpresa.PNinguna ? "1" : "0") + "\t");
                    //48.Tipo de lugar del accidente
                    if (item.DatosLugar.Lugar == "1")
                    {
                        // Internal place codes are remapped to the export codes: 1→1, 2→4, 3→2,
                        // 4→3. Unknown or null values leave the field empty but keep the
                        // separator.
                        exportacion.Append("1" + "\t");
                    }
                    else if (item.DatosLugar.Lugar == "2")
                    {
                        exportacion.Append("4" + "\t");
                    }
                    else if (item.DatosLugar.Lugar == "3")
                    {
                        exportacion.Append("2" + "\t");
                    }
                    else if (item.DatosLugar.Lugar == "4")
                    {
                        exportacion.Append("3" + "\t");
                    }
                    else
                    {
                        exportacion.Append("\t");
                    }
                    //49.Entrada accidente trafico
                    exportacion.Append((item.DatosLugar.AccidenteTrafico ? "1" : "0") + "\t");
                    //50.Pais
                    exportacion.Append((item.DatosLugar.Pais != null && !string.IsNullOrEmpty(item.DatosLugar.Pais.Codigo) ? item.DatosLugar.Pais.Codigo.ToString().Trim() + "\t" : "\t"));
                    //51.Provincia
                    exportacion.Append((item.DatosLugar.Provincia != null && !string.IsNullOrEmpty(item.DatosLugar.Provincia.Codigo) ? item.DatosLugar.Provincia.Codigo.ToString().Trim() + "\t" : "\t"));
                    //52.Municipio
                    exportacion.Append((item.DatosLugar.Municipio != null && !string.IsNullOrEmpty(item.DatosLugar.Municipio.Codigo) ? item.DatosLugar.Municipio.Codigo.ToString().Trim() + "\t" : "\t"));
                    //53.Calle numero
                    exportacion.Append((!string.IsNullOrEmpty(item.DatosLugar.CalleNumero) ? item.DatosLugar.CalleNumero.ToString().Trim() + "\t" : "\t"));
                    //54.Via publica
                    exportacion.Append((!string.IsNullOrEmpty(item.DatosLugar.ViaPublica) ? item.DatosLugar.ViaPublica.ToString().Trim() + "\t" : "\t"));
                    //55.Nombre del centro de trabajo donde se produjo el accidente
                    exportacion.Append((!string.IsNullOrEmpty(item.DatosLugar.OtroLugar) ? item.DatosLugar.OtroLugar.ToString().Trim() + "\t" : "\t"));
                    //56.Centro de trabajo pertenece a la empresa informadora
                    if (item.DatosLugar.PerteneceEmpresa == "0")
                    {
                        // PerteneceEmpresa "0" means the centre belongs to the reporting company
                        // and is exported as "1". Any other value, including null, takes the
                        // other-company branch.
                        exportacion.Append("1" + "\t");
                        //57.Centro de trabajo coincide con el domicilio social de la empresa informadora
                        if (item.DatosLugar.CoincideDatosEmpresa == true)
                        {
                            // This branch writes four fields (belongs flag, coincide flag and two
                            // empty ones) so the column count matches the other branch, which
                            // writes the flag, an empty field, the other-company type and its CIF.
                            // Changing the tabs in either branch shifts every later column.
                            exportacion.Append("1" + "\t\t\t");
                        }
                        else if (item.DatosLugar.CoincideDatosEmpresa == false)
                        {
                            exportacion.Append("0" + "\t\t\t");
                        }
                        else
                        {
                            exportacion.Append("\t\t\t");
                        }
                        
                    }
                    //56.2.Centro de trabajo no pertenece a la empresa informadora
                    else
                    {
                        // The second tab leaves the coincide-with-head-office field empty, so the
                        // other-company type and CIF land in the same two columns that the other
                        // branch leaves blank.
                        exportacion.Append("0" + "\t\t");
                        //56.3.Centro de trabajo secundario
                        if (item.DatosLugar.PerteneceOtraEmpresa == "1")
                        {
                            // CIFOtraEmpresa is dereferenced without a null check in all three
                            // sub-branches, so a missing CIF raises an exception that ends up as
                            // BusinessException D0001.
                            exportacion.Append("1" + "\t" + item.DatosLugar.CIFOtraEmpresa.ToStringSinGuiones() + "\t");
                        }
                        //56.4.Centro de trabajo de la empresa principal
                        else if (item.DatosLugar.PerteneceOtraEmpresa == "2")
                        {
                            exportacion.Append("2" + "\t" + item.DatosLugar.CIFOtraEmpresa.ToStringSinGuiones() + "\t");
                        }
                        //56.5.Centro de trabajo de otra empresa
                        else
                        {
                            exportacion.Append("3" + "\t" + item.DatosLugar.CIFOtraEmpresa.ToStringSinGuiones() + "\t");
                        }
                    }
                    //57.Razon social del centro de trabajo
                    exportacion.Append((!string.IsNullOrEmpty(item.DatosLugar.RazonSocialCentro) ? item.DatosLugar.RazonSocialCentro.ToString().Trim() + "\t" : "\t"));
                    //58.Domicilio del centro de trabajo
                    exportacion.Append((!string.IsNullOrEmpty(item.DatosLugar.DomicilioCentro) ? item.DatosLugar.DomicilioCentro.ToString().Trim() + "\t" : "\t"));
                    //59.Provincia del centro de trabajo
                    exportacion.Append((item.DatosLugar.ProvinciaCentro != null && !string.IsNullOrEmpty(item.DatosLugar.ProvinciaCentro.Codigo) ? item.DatosLugar.ProvinciaCentro.Codigo.ToString().Trim() + "\t" : "\t"));
                    //60.Municipio del centro de trabajo
                    exportacion.Append((item.DatosLugar.MunicipioCentro != null && !string.IsNullOrEmpty(item.DatosLugar.MunicipioCentro.Codigo) ? item.DatosLugar.MunicipioCentro.Codigo.ToString().Trim() + "\t" : "\t"));
                    //61.Codigo postal del centro de trabajo
                    exportacion.Append(!string.IsNullOrEmpty(item.DatosLugar.CodigoPostalCentro) ? item.DatosLugar.CodigoPostalCentro.ToString().Trim().PadLeft(5, '0') + "\t" : "\t");
                    //62.Telefono del centro de trabajo
                    exportacion.Append(!string.IsNullOrEmpty(item.DatosLugar.TelefonoCentro) ? item.DatosLugar.TelefonoCentro.ToString().Trim() + "\t" : "\t");
                    //63.Plantilla trabajadores del centro
                    exportacion.Append(item.DatosLugar.PlantillaCentro != null ? item.DatosLugar.PlantillaCentro.Value.ToString().Trim() + "\t" : "\t");
                    //64.CCC del centro de trabajo
                    exportacion.Append(item.DatosLugar.CccCentro != null ? item.DatosLugar.CccCentro.ToStringSinBarras().Trim() + "\t" : "\t");
                    //65.Actividad economica del centro de trabajo
                    exportacion.Append((!string.IsNullOrEmpty(item.DatosLugar.DesCNAECentro) ? item.DatosLugar.DesCNAECentro.ToString().Trim() + "\t" : "\t"));
                    //66.Codigo CNAE del centro de trabajo
                    exportacion.Append((item.DatosLugar.CodCNAECentro != null && !string.IsNullOrEmpty(item.DatosLugar.CodCNAECentro.Codigo) ? item.DatosLugar.CodCNAECentro.Codigo.ToString().Trim() + "\t" : "\t"));
                    //67.Fecha accidente
                    exportacion.Append(item.DatosAccidente.FechaAccidente == null ? "\t" :
                        item.DatosAccidente.FechaAccidente.Value.Day.ToString().PadLeft(2, '0') + item.DatosAccidente.FechaAccidente.Value.Month.ToString().PadLeft(2, '0') +
                        item.DatosAccidente.FechaAccidente.Value.Year.ToString() + "\t");
                    //68.Fecha de la baja medica
                    exportacion.Append(item.DatosAccidente.FechaBaja == null ? "\t" :
                        item.DatosAccidente.FechaBaja.Value.Day.ToString().PadLeft(2, '0') + item.DatosAccidente.FechaBaja.Value.Month.ToString().PadLeft(2, '0') +
                        item.DatosAccidente.FechaBaja.Value.Year.ToString() + "\t");
                    //69.Dia de la semana del accidente
                    if (item.DatosAccidente.FechaAccidente != null)
                    {
                        // .NET numbers Sunday as 0, so the days are remapped to Monday=1 through
                        // Sunday=7. Every DayOfWeek value is covered, so exactly one field is
                        // always written when the date exists.
                        switch (item.DatosAccidente.FechaAccidente.Value.DayOfWeek)
                        {
                            case DayOfWeek.Sunday: exportacion.Append("7\t"); break;
                            case DayOfWeek.Monday: exportacion.Append("1\t"); break;
                            case DayOfWeek.Tuesday: exportacion.Append("2\t"); break;
                            case DayOfWeek.Wednesday: exportacion.Append("3\t"); break;
                            case DayOfWeek.Thursday: exportacion.Append("4\t"); break;
                            case DayOfWeek.Friday: exportacion.Append("5\t"); break;
                            case DayOfWeek.Saturday: exportacion.Append("6\t"); break;
                        }
                    }
                    else
                    {
                        exportacion.Append("\t");
                    }
                    //70.Hora del dia en que se produjo el accidente
                    exportacion.Append(item.DatosAccidente.HoraDia != null ? item.DatosAccidente.HoraDia.Value.ToString() + "\t" : "\t");
                    //71.Hora de trabajo en el momento del accidente
                    exportacion.Append(!string.IsNullOrEmpty(item.DatosAccidente.HoraTrabajo) ? item.DatosAccidente.HoraTrabajo.ToString() + "\t" : "\t");
                    //72.Era su trabajo habitual
                    exportacion.Append(item.DatosAccidente.TrabajoHabitual == null ? "\t" : (item.DatosAccidente.TrabajoHabitual.Value ? "1" : "0") + "\t");
                    //73.Realizó evaluación de riesgos
                    exportacion.Append(item.DatosAccidente.EvaluacionRiesgos == null ? "\t" : (item.DatosAccidente.EvaluacionRiesgos.Value ? "1" : "0") + "\t");
                    //74.Descripcion del accidente
                    exportacion.Append(!string.IsNullOrEmpty(item.DatosAccidente.DesAccidente) ? item.DatosAccidente.DesAccidente.ToString() + "\t" : "\t");
                    //75.Tipo lugar en que se produjo o inicio el accidente
                    exportacion.Append(!string.IsNullOrEmpty(item.DatosAccidente.TipoLugar) ? item.DatosAccidente.TipoLugar.ToString() + "\t" : "\t");
                    //76.Codigo del lugar en que se produjo o inicio el accidente
                    exportacion.Append((item.DatosAccidente.CodTipoLugar != null && !string.IsNullOrEmpty(item.DatosAccidente.CodTipoLugar.Codigo) ? item.DatosAccidente.CodTipoLugar.Codigo.ToString() + "\t" : "\t"));
                    //77.Actividad física desempeñada en el momento del accidente
                    exportacion.Append(!string.IsNullOrEmpty(item.DatosAccidente.TipoTrabajo) ? item.DatosAccidente.TipoTrabajo.ToString() + "\t" : "\t");
                    //78.Codigo de la actividad que desempeñaba en el momento del accidente
                    exportacion.Append((item.DatosAccidente.CodTipoTrabajo != null && !string.IsNullOrEmpty(item.DatosAccidente.CodTipoTrabajo.Codigo) ? item.DatosAccidente.CodTipoTrabajo.Codigo.ToString() + "\t" : "\t"));
                    //79.Descripcion de la actividad fisica desarrollada
                    exportacion.Append(!string.IsNullOrEmpty(item.DatosAccidente.ActFisica) ? item.DatosAccidente.ActFisica.ToString() + "\t" : "\t");
                    //80.Codigo de la actividad fisica desarrollada
                    exportacion.Append((item.DatosAccidente.CodActFisica != null && !string.IsNullOrEmpty(item.DatosAccidente.CodActFisica.Codigo) ? item.DatosAccidente.CodActFisica.Codigo.ToString() + "\t" : "\t"));
                    //81.Codigo agente material derivado de la actividad fisica
                    exportacion.Append((item.DatosAccidente.CodAgenteMaterialAF != null && !string.IsNullOrEmpty(item.DatosAccidente.CodAgenteMaterialAF.Codigo) ? item.DatosAccidente.CodAgenteMaterialAF.Codigo.ToString() + "\t" : "\t"));
                    //82.Descripcion de la desviacion
                    exportacion.Append(!string.IsNullOrEmpty(item.DatosAccidente.Desviacion) ? item.DatosAccidente.Desviacion.ToString() + "\t" : "\t");
                    //83.Codigo de la desviacion
                    exportacion.Append((item.DatosAccidente.CodAccDes != null && !string.IsNullOrEmpty(item.DatosAccidente.CodAccDes.Codigo) ? item.DatosAccidente.CodAccDes.Codigo.ToString() + "\t" : "\t"));
                    //84.Codigo del agente material derivado de la desviación
                    exportacion.Append((item.DatosAccidente.CodAgenteMaterialDesv != null && !string.IsNullOrEmpty(item.DatosAccidente.CodAgenteMaterialDesv.Codigo) ? item.DatosAccidente.CodAgenteMaterialDesv.Codigo.ToString() + "\t" : "\t"));
                    //85.Descripion de la forma, modo o manera en que se produjo el contacto que generó la lesión
                    exportacion.Append(!string.IsNullOrEmpty(item.DatosAccidente.FormaLesion) ? item.DatosAccidente.FormaLesion.ToString() + "\t" : "\t");
                    //86.Codigo de la forma, modo o manera en que se produjo el contacto que generó la lesión
                    exportacion.Append((item.DatosAccidente.CodFormaLesion != null && !string.IsNullOrEmpty(item.DatosAccidente.CodFormaLesion.Codigo) ? item.DatosAccidente.CodFormaLesion.Codigo.ToString() + "\t" : "\t"));
                    //87.Descripcion del agente material causante de la lesion
                    exportacion.Append(!string.IsNullOrEmpty(item.DatosAccidente.AgenteCausante) ? item.DatosAccidente.AgenteCausante.ToString() + "\t" : "\t");
                    //88.Codigo del agente material causante de la lesion
                    exportacion.Append((item.DatosAccidente.CodAgenteCausante != null && !string.IsNullOrEmpty(item.DatosAccidente.CodAgenteCausante.Codigo) ? item.DatosAccidente.CodAgenteCausante.Codigo.ToString() + "\t" : "\t"));
                    //89.Hay mas de un trabajador accidentado
                    exportacion.Append(item.DatosAccidente.Mas1Trabajador == null ? "\t" : (item.DatosAccidente.Mas1Trabajador.Value ? "1" : "0") + "\t");
                    //90.Hubo testigos presenciales del accidente
                    exportacion.Append(item.DatosAccidente.Testigos == null ? "\t" : (item.DatosAccidente.Testigos.Value ? "1" : "0") + "\t");
                    //91.Datos de los testigos presenciales
                    exportacion.Append(!string.IsNullOrEmpty(item.DatosAccidente.DatosTestigos) ? item.DatosAccidente.DatosTestigos.ToString() + "\t" : "\t");
                    //92.Naturaleza de la lesion
                    exportacion.Append((item.DatosAsistenciales.Lesion != null && !string.IsNullOrEmpty(item.DatosAsistenciales.Lesion.Codigo) ? item.DatosAsistenciales.Lesion.Codigo.ToString() + "\t" : "\t"));
                    //93.Indicar grado lesion
                    if (!string.IsNullOrWhiteSpace(item.DatosAsistenciales.GradoLesion))
                    {
                        // Only grades "1" to "4" are written. A non-blank grade outside that range
                        // writes nothing, not even the tab, shifting the rest of the line.
                        if (item.DatosAsistenciales.GradoLesion == "1")
                        {
                            exportacion.Append("1\t");
                        }
                        else if (item.DatosAsistenciales.GradoLesion == "2")
                        {
                            exportacion.Append("2\t");
                        }
                        else if (item.DatosAsistenciales.GradoLesion == "3")
                        {
                            exportacion.Append("3\t");
                        }
                        else if (item.DatosAsistenciales.GradoLesion == "4")
                        {
                            exportacion.Append("4\t");
                        }
                    }
                    else
                    {
                        exportacion.Append("\t");
                    }
                    //94.Localizacion de la lesion
                    exportacion.Append((item.DatosAsistenciales.ParteCuerpo != null && !string.IsNullOrEmpty(item.DatosAsistenciales.ParteCuerpo.Codigo) ? item.DatosAsistenciales.ParteCuerpo.Codigo.ToString() + "\t" : "\t"));
                    //95.Nombre del medico que asistio al trabajador
                    exportacion.Append(!string.IsNullOrEmpty(item.DatosAsistenciales.NombreMedico) ? item.DatosAsistenciales.NombreMedico.ToString() + "\t" : "\t");
                    //96.Domicilio del medico
                    exportacion.Append(!string.IsNullOrEmpty(item.DatosAsistenciales.DomicilioMedico) ? item.DatosAsistenciales.DomicilioMedico.ToString() + "\t" : "\t");
                    //97.Telefono del medico
                    exportacion.Append(!string.IsNullOrEmpty(item.DatosAsistenciales.TlfMedico) ? item.DatosAsistenciales.TlfMedico.ToString() + "\t" : "\t");
                    //98.Tipo de asistencia prestada
                    exportacion.Append(string.IsNullOrEmpty(item.DatosAsistenciales.TipoAsistencia) ? "\t" : (item.DatosAsistenciales.TipoAsistencia == "1" ? "1" : "2") + "\t");
                    //99.Hospitalizado
                    exportacion.Append(item.DatosAsistenciales.Hospitalizado == null ? "\t" : (item.DatosAsistenciales.Hospitalizado.Value ? "1" : "0") + "\t");
                    //100.Lugar de hospitalizacion
                    exportacion.Append((!string.IsNullOrEmpty(item.DatosAsistenciales.LugarHospitalizacion) ? item.DatosAsistenciales.LugarHospitalizacion.ToString() + "\t" : "\t"));
                    //101.Bases reguladoras anteriores
                    exportacion.Append(item.DatosEconomicos.BaseAMensualAnterior != null ? String.Format("{0:0.00}", item.DatosEconomicos.BaseAMensualAnterior) + "\t" : "\t");
                    //102.Dias cotizados
                    exportacion.Append(item.DatosEconomicos.DiasCotizados != null ? item.DatosEconomicos.DiasCotizados.Value.ToString() + "\t" : "\t");
                    //103.Base reguladora diaria
                    exportacion.Append(item.DatosEconomicos.BaseReguladoraA != null ? String.Format("{0:0.00}", item.DatosEconomicos.BaseReguladoraA.Value) + "\t" : "\t");
                    //104.Horas extra Base B
                    exportacion.Append(item.DatosEconomicos.BaseBHorasExtra != null ? String.Format("{0:0.00}", item.DatosEconomicos.BaseBHorasExtra.Value) + "\t" : "\t");
                    //105.Otros conceptos Base B
                    exportacion.Append(item.DatosEconomicos.BaseBOtrosConceptos != null ? String.Format("{0:0.00}", item.DatosEconomicos.BaseBOtrosConceptos.Value) + "\t" : "\t");
                    //106.Total Base A y B
                    exportacion.Append(item.DatosEconomicos.TotalBaseAB != null ? String.Format("{0:0.00}", item.DatosEconomicos.TotalBaseAB.Value) + "\t" : "\t");
                    //107.Base B promedio diario
                    exportacion.Append(item.DatosEconomicos.BaseBPromedio != null ? String.Format("{0:0.00}", item.DatosEconomicos.BaseBPromedio.Value) + "\t" : "\t");
                    //108.Subsidio base A
                    exportacion.Append(item.DatosEconomicos.SubsidioBaseA != null ? String.Format("{0:0.00}", item.DatosEconomicos.SubsidioBaseA.Value) + "\t" : "\t");
                    //109.Subsidio base B
                    exportacion.Append(item.DatosEconomicos.SubsidioBaseB != null ? String.Format("{0:0.00}", item.DatosEconomicos.SubsidioBaseB.Value) + "\t" : "\t");
                    //110.Total Base Reguladora diaria
                    exportacion.Append(item.DatosEconomicos.TotalBRDiaria != null ? String.Format("{0:0.00}", item.DatosEconomicos.TotalBRDiaria.Value) + "\t" : "\t");
                    //111.Subsidio 75%
                    exportacion.Append(item.DatosEconomicos.Subsidio75 != null ? String.Format("{0:0.00}", item.DatosEconomicos.Subsidio75.Value) + "\t" : "\t");
                    //112.Nombre de la persona que firma la notificacion
                    exportacion.Append(!string.IsNullOrEmpty(item.DatosFirma.Nombre) ? item.DatosFirma.Nombre.ToString().Trim() + "\t" : "\t");
                    //113.En calidad de
                    exportacion.Append(!string.IsNullOrEmpty(item.DatosFirma.EnCalidad) ? item.DatosFirma.EnCalidad.ToString().Trim() + "\t" : "\t");
                    //114.En que lugar se expide el certificado de empresario
                    exportacion.Append(!string.IsNullOrEmpty(item.DatosFirma.LugarExpedicion) ? item.DatosFirma.LugarExpedicion.ToString().Trim() + "\t" : "\t");
                    //115.Firma, debe existir en una notificacion enviada a la Autoridad Laboral
                    exportacion.Append("\t");
                    //116.Codigo de la entidad o Modelo
                    exportacion.Append((item.DatosFirma.Entidad != null && !string.IsNullOrEmpty(item.DatosFirma.Entidad.Codigo)) ? item.DatosFirma.Entidad.Codigo.ToString().PadLeft(3,'0') + (item.DatosFirma.Entidad.Tipo == TiposCodigoDescripcion.MUTUAS ? "M" : "A") + "\t" : "\t");
                    //117.Numero de expediente
                    exportacion.Append(!string.IsNullOrEmpty(item.DatosFirma.NumExpediente) ? item.DatosFirma.NumExpediente.ToString().Trim() + "\t" : "\t");
                    //118.Fecha de emision del certificado
                    exportacion.Append("\t");
                    //119.Observaciones de la Mutua
                    exportacion.Append("\t");
                    //120.Tipo de trabajador
                    exportacion.Append("\t");
                    //121.Siniestro o accidente relacionado
                    exportacion.Append("\t");
                    //121.Clave Operativa DELTA
                    exportacion.Append("\t");
                    //Fin linea
                    exportacion.Append(Environment.NewLine);
                }
            }
            catch (ThreadInterruptedException)
            {
                // Thread interruptions and data access errors are rethrown unchanged, so callers
                // can tell them apart from format errors.
                throw;
            }
            catch (DataAccessException)
            {
                throw;
            }
            catch (Exception exc)
            {
                // Any other failure, including null values reached while building a line, is
                // wrapped as BusinessException D0001 with the original exception inside, and any
                // partial text is discarded.
                string[] ficheros = { "Generar PAT", "ComunBusiness.GenerarPAT" };
                throw new BusinessException("D0001", false, ficheros, exc);
            }

            // The builder is returned rather than a string, so the caller decides when to
            // materialise or write the text.
            return exportacion;
        }

        #endregion
    }
}
