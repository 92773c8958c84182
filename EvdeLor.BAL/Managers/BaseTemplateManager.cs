/*
 * Loads a base template by name and hands back its XML. It also converts base templates between
 * the data-layer entity and the business model, copying the same three fields, Id,
 * BaseTemplateName and BaseTemplateXml, in each direction.
 */
using EvdeLor.BAL.Model;
using EvdeLor.BAL.Utils;
using EvdeLor.DAL.DataHandlers;
using EvdeLor.DAL.Objects;

namespace EvdeLor.BAL.Managers
{
    public class BaseTemplateManager
    {
        public string SelectBaseTemplate(string baseTemplateName)
        {
            BaseTemplate baseTemplateDAL;
            using (var unitOfWork = new EFUnitOfWork())
            using (var baseTemplateHandler = new BaseTemplateDataHandler(unitOfWork.DataContainer))
            {
                baseTemplateDAL = baseTemplateHandler.SelectBaseTemplate(baseTemplateName);
            }
            // The entity is read inside the unit of work and mapped to the model after disposal;
            // only the XML text is returned.
            return ConvertBaseTemplateObjectToBaseTemplateModel(baseTemplateDAL).BaseTemplateXml;
        }

        public BaseTemplateModel ConvertBaseTemplateObjectToBaseTemplateModel(BaseTemplate pBaseTemplate)
        {
            return new BaseTemplateModel
                {
                    Id = pBaseTemplate.Id,
                    BaseTemplateName = pBaseTemplate.BaseTemplateName,
                    BaseTemplateXml = pBaseTemplate.BaseTemplateXml
                };
        }

        /// <summary>
        /// Mirror of the conversion above; a field added to one should be mapped in both.
        /// </summary>
        public BaseTemplate ConvertBaseTemplateModelToBaseTemplateObject(BaseTemplateModel pBaseTemplateModel)
        {
            return new BaseTemplate
            {
                Id = pBaseTemplateModel.Id,
                BaseTemplateName = pBaseTemplateModel.BaseTemplateName,
                BaseTemplateXml = pBaseTemplateModel.BaseTemplateXml
            };
        }
    }
}
