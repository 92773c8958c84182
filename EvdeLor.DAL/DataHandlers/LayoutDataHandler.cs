/*
 * Handles Layout entities through the generic data handler, handing the screen entities context to
 * the base and mapping insert, update, lookup by Id and full listing onto inherited methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Objects;
using EvdeLor.DAL.Base;
using EvdeLor.DAL.Objects;
using EvdeLor.DAL.DataContext;

namespace EvdeLor.DAL.DataHandlers
{
    public class LayoutDataHandler : GenericDataHandler<Layout>
    {
        public LayoutDataHandler(EvdeLorScreenEntities db)
            : base(db)
        {
        }

        public void InsertLayout(Layout pLayout)
        {
            this.Add(pLayout);
        }

        public void UpdateLayout(Layout pLayout)
        {
            this.Attach(pLayout);
        }

        public Layout SelectLayout(Int32 id)
        {
            return SelectOne(v => v.Id == id);
        }

        public List<Layout> SelectAllLayouts()
        {
            // ToList turns the SelectAll result into a list, so callers receive a List.
            return SelectAll().ToList();
        }
    }
}
