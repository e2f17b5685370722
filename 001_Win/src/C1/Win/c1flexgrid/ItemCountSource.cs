/*
 * Supplies an item count read from a grid model's Items collection each time the count is asked
 * for.
 */
namespace c1.win.c1flexgrid
{
    internal class ItemCountSource : CountSourceBase
    {
        private GridModel model;

        public ItemCountSource(GridModel model)
        {
            this.model = model;
        }

        public override int ItemCount
        {
            get
            {
                // A null model is allowed at construction, and the count then reads as zero.
                if (this.model == null)
                {
                    return 0;
                }
                return this.model.Items.Count;
            }
        }
    }
}
