/*
 * Resource record holding raw bytes, a type and an extension plus audit fields, and it starts
 * active. InitTextBoxTemplate fills TextBlockXaml from the base template named ResourceTextBlock,
 * using a new BaseTemplateManager on each call.
 */
using System;
using EvdeLor.BAL.Managers;

namespace EvdeLor.BAL.Model
{
    public class ResourceModel : ICloneable
    {
        public ResourceModel()
        {
            IsActive = true;
        }

        public void InitTextBoxTemplate()
        {
            BaseTemplateManager manager = new BaseTemplateManager();
            TextBlockXaml = manager.SelectBaseTemplate("ResourceTextBlock");
        }
        public int Id { get; set; }
        public string ResourceName { get; set; }
        public string Type { get; set; }
        public byte[] Resource1 { get; set; }
        public string Extension { get; set; }
        public Nullable<int> CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public Nullable<int> UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
        public Nullable<bool> IsActive { get; set; }
        public string TextBlockXaml { get; set; }

        #region ICloneable Members
        /// <summary>
        /// Shallow copy: the clone shares the same Resource1 byte array.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
        #endregion
    }
}
