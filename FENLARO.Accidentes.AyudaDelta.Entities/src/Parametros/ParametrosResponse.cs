/*
 * Response type for settings requests that adds no members to ResponseBase.
 */
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;

namespace FENLARO.Accidentes.AyudaDelta.Entities.Parametros
{
    public class ParametrosResponse:ResponseBase
    {
    }
}
