using System.Collections.Generic;
using System.Linq;
using EvdeLor.DAL.Base;
using EvdeLor.DAL.DataContext;
using EvdeLor.DAL.Objects;

namespace EvdeLor.DAL.DataHandlers
{
    /// <summary>
    /// Data handler for theme
    /// </summary>
    public class ThemeDataHandler : GenericDataHandler<Theme>
    {
        public ThemeDataHandler(EvdeLorScreenEntities db)
            : base(db)
        {

        }

        /// <summary>
        /// insert pTheme details to database
        /// </summary>
        /// <param name="pTheme"></param>
        public void InsertTheme(Theme pTheme)
        {
            // New themes always start active, so they appear in the active lists and the name
            // dictionary.
            pTheme.IsActive = true;
            base.Add(pTheme);
        }

        /// <summary>
        /// update pTheme Detail change to database
        /// </summary>
        /// <param name="pTheme"></param>
        public void UpdateTheme(Theme pTheme)
        {
            // Marks every column as modified, so the whole theme is written on SaveChanges, not
            // just changed fields.
            base.Attach(pTheme);
        }

        /// <summary>
        /// Select All Themes
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Theme> SelectAllThemes()
        {
            // Only active themes are returned, and the query runs each time the result is
            // enumerated.
            return base.Find(o => o.IsActive == true);
        }

        /// <summary>
        /// Select Theme By Id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public Theme SelectTheme(int id)
        {
            // Unlike the user lookup, this ignores IsActive, so inactive themes are found too;
            // more than one match throws.
            return base.SelectOne(o => o.Id == id);
        }

        /// <summary>
        /// Select Active Themes
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Theme> Find()
        {
            return base.Find(o => o.IsActive == true);
        }

        /// <summary>
        /// Select Theme Name in Dictionary data Type
        /// Key = ThemeId
        /// Value = Theme Name
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, string> SelectThemeName()
        {
            // The query runs at once; the dictionary is keyed by Id, so duplicate ids would throw.
            return this.DataContext.Themes.Where(v => v.IsActive == true).Select(v => new { v.Id, v.ThemeName }).ToDictionary(t => t.Id, t => t.ThemeName);
        }
    }
}
