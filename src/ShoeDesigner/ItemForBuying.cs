namespace ShoeDesigner
{
    /// <summary>
    /// A catalogue item that can be bought with coins: its id and price. Owned items are priced 0
    /// by the Parser or found in the SaveMenager purchase lists.
    /// </summary>
    public class ItemForBuying
    {
        public int id;
        public int price;

        public ItemForBuying() { }
        public ItemForBuying(int id, int price)
        {
            this.id = id;
            this.price = price;
        }
    }
}
