/*
 * Builds a PDF for an accident report by filling a Word template with Aspose mail merge.
 * GenerarPDF picks the template and data source by report type: reports with leave load a
 * ParteAccidenteDetail, and all others load a RelacionSBDetail whose fields
 * SustitucionCamposSinBaja writes into a Hashtable. That method also rebuilds the shared
 * Accidentados DataSet with one row per injured worker, which GenerarPDF merges as repeating
 * regions for RelacionSB reports. The merged document is rendered to PDF in memory and returned as
 * bytes with a generated file name.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using FENLARO.Comun.Exceptions;
using FENLARO.Comun.Exceptions.Business;
using FENLARO.Comun.Exceptions.Data;

using FENLARO.Accidentes.AyudaDelta.Data;
using FENLARO.Accidentes.AyudaDelta.Entities;
using FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using FENLARO.Accidentes.AyudaDelta.Entities.RelacionSB;
using FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente;


using Aspose.Words;
using Aspose.Words.Reporting;
using Aspose.Words.Rendering;


namespace FENLARO.Accidentes.AyudaDelta.Business
{
    public partial class ComunBusiness
    {
        /// <summary>
        /// Adds the company, centre, signer and insurer fields of a RelacionSB report to campos as
        /// merge values, and loads the workers into a new Accidentados table on the Accidentados
        /// field.
        /// </summary>
        private Hashtable SustitucionCamposSinBaja(Hashtable campos, RelacionSBDetail detalle)
        {
            // A DataSet that already holds an Accidentados table is replaced by an empty one,
            // because adding a second table with that name further down would throw.
            if (Accidentados != null && Accidentados.Tables.Contains("Accidentados"))
                Accidentados = new DataSet();

            // Hashtable.Add throws on a duplicate key, so campos must not already hold any key
            // added here; GenerarPDF passes a fresh table.
            campos.Add("Mes", detalle.Mes);
            campos.Add("Anio", detalle.Anio); 
                       
            //--Empresa
            campos.Add("RazonSocial", (detalle.RazonSocial != null && !String.IsNullOrWhiteSpace(detalle.RazonSocial)) ? detalle.RazonSocial.ToString().Trim() : String.Empty);
               
            // CIF is filled only when its Numero is non-blank, and CCC only when its Secuencia has
            // a value; otherwise the field merges as an empty string.
            campos.Add("cif",          (detalle.CIFEmpresa != null && !string.IsNullOrWhiteSpace(detalle.CIFEmpresa.Numero)            ? detalle.CIFEmpresa.ToString().Trim() : String.Empty));
            campos.Add("ccc",          (detalle.CccCentro != null  && detalle.CccCentro.Secuencia.HasValue                             ? detalle.CccCentro.ToString().Trim()  : String.Empty));

            // Each part is zero-padded, so Provincia 8, Secuencia 1234567 and DigitoControl 5 give
            // "08/01234567/05"; without a Secuencia the field stays empty.
            string naf = string.Empty;
            if (detalle.NaffCentro.Secuencia.HasValue)
                if (!String.IsNullOrWhiteSpace(detalle.NaffCentro.Secuencia.ToString()))
                    naf = detalle.NaffCentro.Provincia.ToString().PadLeft(2, '0') + "/" + detalle.NaffCentro.Secuencia.ToString().PadLeft(8, '0') + "/" + detalle.NaffCentro.DigitoControl.ToString().PadLeft(2, '0');
            campos.Add("naf",            naf);

            campos.Add("plantilla",    detalle.Plantilla.HasValue   ? detalle.Plantilla.ToString().Trim() : String.Empty);
            // Code and description are checked separately, so a province with a code but a blank
            // description sets CodProvincia and leaves DesProvincia empty.
            campos.Add("CodProvincia", ((detalle.ProvinciaCentro != null) && (!String.IsNullOrWhiteSpace(detalle.ProvinciaCentro.Codigo))) ? detalle.ProvinciaCentro.Codigo.ToString().Trim() : String.Empty);
            campos.Add("DesProvincia", ((detalle.ProvinciaCentro != null) && (!String.IsNullOrWhiteSpace(detalle.ProvinciaCentro.Descripcion))) ? detalle.ProvinciaCentro.Descripcion.ToString().Trim() : String.Empty);
            campos.Add("CodMunicipio", ((detalle.MunicipioCentro != null) && (!String.IsNullOrWhiteSpace(detalle.MunicipioCentro.Codigo))) ? detalle.MunicipioCentro.Codigo.ToString().Trim() : String.Empty);
            campos.Add("DesMunicipio", ((detalle.MunicipioCentro != null) && (!String.IsNullOrWhiteSpace(detalle.MunicipioCentro.Descripcion))) ? detalle.MunicipioCentro.Descripcion.ToString().Trim() : String.Empty);
            campos.Add("Actividad",    (detalle.DesCNAE != null && !String.IsNullOrWhiteSpace(detalle.DesCNAE)) ? detalle.DesCNAE.ToString().Trim() : String.Empty);
            campos.Add("CodActividad", ((detalle.CodigoCNAE != null) && (!String.IsNullOrWhiteSpace(detalle.CodigoCNAE.Codigo))) ? detalle.CodigoCNAE.Codigo.ToString().Trim() : String.Empty);
            campos.Add("DesActividad", ((detalle.CodigoCNAE != null) && (!String.IsNullOrWhiteSpace(detalle.CodigoCNAE.Descripcion))) ? detalle.CodigoCNAE.Descripcion.ToString().Trim() : String.Empty);

            //-- Trabajadores
            int contador = 0;
            // The table name must match the region name in the template, because
            // ExecuteWithRegions binds each region to the DataSet table of the same name.
            DataTable dtAccidentados = new DataTable("Accidentados");

            dtAccidentados.Columns.Add("numero");
            dtAccidentados.Columns.Add("NombreTrabajador");
            dtAccidentados.Columns.Add("Sexo");
            dtAccidentados.Columns.Add("Naf");
            dtAccidentados.Columns.Add("IPF");
            dtAccidentados.Columns.Add("TipoIPF");
            dtAccidentados.Columns.Add("FecAccidente");
            dtAccidentados.Columns.Add("Contrato");
            dtAccidentados.Columns.Add("Contacto");
            dtAccidentados.Columns.Add("ParteCuerpo");
            dtAccidentados.Columns.Add("DesLesion");
                        

            // Each worker must have a non-null NombreCompleto, Naff and IPF and an accident date,
            // because these are read without checks.
            foreach (TrabajadorSB trabajador in detalle.Accidentados)
            {
                fila = dtAccidentados.NewRow();

                // Numbering starts at zero, so the first worker's row shows "0" and the third
                // shows "2".
                fila["numero"] = String.Format("{0}", contador++);
                fila["NombreTrabajador"] = trabajador.NombreCompleto.ToString().Trim();

                string sexo = "";
                // The stored sex code is mapped to its enum value and then to its description; a
                // null or empty code leaves the column blank.
                if (!String.IsNullOrEmpty(trabajador.Sexo))
                    sexo = EnumMapper.DecodeEnumSexoDes(EnumMapper.CodeEnumSexo(trabajador.Sexo));
                fila["Sexo"] = sexo;
                fila["Naf"] = trabajador.Naff.ToString().Trim();
                fila["IPF"] = trabajador.IPF.ClaveIPF.ToString().Trim();
                fila["TipoIPF"] = trabajador.IPF.TipoIPF.ToString().Trim();

                string contrato = "";
                if (!String.IsNullOrEmpty(trabajador.Contrato))
                    contrato = EnumMapper.DecodeEnumContratoDes(EnumMapper.CodeEnumContrato(trabajador.Contrato));
                fila["Contrato"] = contrato;

                // A null FechaAccidente makes Value throw InvalidOperationException, which
                // GenerarPDF wraps in a BusinessException.
                fila["FecAccidente"] = trabajador.FechaAccidente.Value.ToShortDateString().Trim();

                // When a code is missing, the column keeps DBNull and the merged cell stays empty.
                if (trabajador.FormaLesion != null && !string.IsNullOrEmpty(trabajador.FormaLesion.Codigo))
                fila["Contacto"] = trabajador.FormaLesion.Codigo;

                if (trabajador.ParteCuerpo != null && !string.IsNullOrEmpty(trabajador.ParteCuerpo.Codigo))
                    fila["ParteCuerpo"] = trabajador.ParteCuerpo.Codigo;

                if (trabajador.Lesion != null && !string.IsNullOrEmpty(trabajador.Lesion.Codigo))
                    fila["DesLesion"] = trabajador.Lesion.Codigo;

                dtAccidentados.Rows.Add(fila);
            }

            // Only this table feeds the region merge in GenerarPDF, so rows must be added before
            // it is attached.
            Accidentados.Tables.Add(dtAccidentados);

            // Signer and insurer fields use IsNullOrEmpty, so whitespace-only values are passed on
            // unchanged rather than blanked.
            campos.Add("Nombre", (!String.IsNullOrEmpty(detalle.NombreCompleto)   ? detalle.NombreCompleto.ToString() : String.Empty));
            campos.Add("EnCalidad", (!String.IsNullOrEmpty(detalle.EnCalidad)      ? detalle.EnCalidad.ToString()       : String.Empty));
            campos.Add("Expedicion", (!String.IsNullOrEmpty(detalle.LugarExpedicion) ? detalle.LugarExpedicion.ToString() : String.Empty));
            campos.Add("FecExpedicion", (detalle.FechaExpedicion.HasValue        ? detalle.FechaExpedicion.Value.ToShortDateString() : String.Empty));
            campos.Add("CodEntidad", (detalle.Mutua != null && !String.IsNullOrEmpty(detalle.Mutua.Codigo) ? detalle.Mutua.Codigo.ToString()       : String.Empty));
            campos.Add("DesEntidad", (detalle.Mutua != null && !String.IsNullOrEmpty(detalle.Mutua.Descripcion) ? detalle.Mutua.Descripcion.ToString()       : String.Empty));

            return campos;
        }



        /// <summary>
        /// Loads the template for the report type, fills its fields from the database record,
        /// renders it to PDF and returns the bytes with a file name built from the current date and
        /// the report code.
        /// </summary>
        private FileDataContract GenerarPDF(FicheroBase fichero)
        {
            ParteAccidenteDetail parte = null;
            RelacionSBDetail relacion = null;
            FileDataContract fileDataContract = new FileDataContract();
            byte[] result = null;
            MemoryStream ms = null;
            Hashtable campos = null;
            string[] nombreCampos = null;
            object[] valoresCampos = null;
                     
            // The license must be set before any Document is created; without it Aspose runs in
            // evaluation mode.
            new Aspose.Words.License().SetLicense("Aspose.Total.lic");
            Document documento = null;
            int i = 0;
            int longitud = 0;

            try
            {
                // The short date loses its slashes, so a dd/MM/yyyy date becomes eight digits, and
                // it and the report code are the two format arguments.
                fileDataContract.FileName = string.Format(NOMBRE_FICHERO, DateTime.Now.ToShortDateString().Replace("/", string.Empty), fichero.Codigo.ToString());

                campos = new Hashtable();

                if (fichero.TipoParte == TipoParte.ParteConBaja)
                {
                    // The configured template path is used when the file exists under the
                    // application base directory; otherwise a fixed ConBaja.docx in the same
                    // directory is loaded.
                    if (File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, RUTA_FICHERO_CON_BAJA)))
                        documento = new Document(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, RUTA_FICHERO_CON_BAJA));
                    else
                        documento = new Document(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ConBaja.docx"));

                    parte = parteBusiness.Obtener(new ParteAccidenteKey() { CodParte = fichero.Codigo });
                    campos = SustitucionCamposConBaja(campos, parte);
                }
                else
                {                  

                    // Every report type other than ParteConBaja takes this branch and uses the
                    // RelacionSB template and data.
                    if (File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, RUTA_FICHERO_RELACION_SIN_BAJA)))
                        documento = new Document(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, RUTA_FICHERO_RELACION_SIN_BAJA));
                    else
                        documento = new Document(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SinBaja.docx"));

                    relacion = relacionBusiness.ObtenerDatosRelacionSb(relacion, new RelacionSBKey() { CodParteSB = fichero.Codigo });

                    // This call also rebuilds the Accidentados DataSet that is merged further
                    // down.
                    campos = SustitucionCamposSinBaja(campos, relacion);
                }

                //Rellenamos los arrays a partir del Hashtable
                nombreCampos = new string[campos.Count];
                valoresCampos = new object[campos.Count];

                // Hashtable order is unspecified, but names and values are written at the same
                // index i, so each name stays paired with its own value.
                foreach (DictionaryEntry item in campos)
                {
                    nombreCampos[i] = item.Key.ToString();
                    valoresCampos[i] = item.Value;
                    i++;
                }

                //Rellenamos todos los campos con sustitución simple
                documento.MailMerge.Execute(nombreCampos, valoresCampos);

                //Rellenamos todos los campos con sustitución en tablas
                if (fichero.TipoParte == TipoParte.RelacionSB)
                {
                    // Region merge runs only for RelacionSB; simple fields must be merged first,
                    // and a region in the template with no matching table is left unfilled.
                    documento.MailMerge.ExecuteWithRegions(Accidentados);
                }
               
                ms = new MemoryStream();
                // All pages from index 0 to PageCount are rendered into the memory stream.
                documento.SaveToPdf(0, documento.PageCount, ms, new PdfOptions());

                // After the save the stream position is at the end, so it is rewound before the
                // bytes are copied; the int cast limits the output to 2 GB.
                longitud = (int)ms.Length;
                result = new byte[longitud];
                ms.Seek(0, SeekOrigin.Begin);
                ms.Read(result, 0, longitud);                   

                fileDataContract.FileData = result;

                return fileDataContract;
            }
            catch (System.Threading.ThreadInterruptedException)
            {
                // Thread interruptions propagate unchanged rather than being wrapped as business
                // errors.
                throw;
            }
            catch (DataAccessException)
            {
                // Data access errors propagate as they are, so callers can tell them apart from
                // PDF generation failures.
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure, from the template, Aspose or the data mapping, is wrapped in
                // a BusinessException with code D0001, the operation name and the method name, and
                // keeps the original as its inner exception.
                string[] param = { "Generar PDF", "ComunBusiness.GenerarPDF" };
                throw new BusinessException("D0001", false, param, ex);
            }
        }
    }
}
