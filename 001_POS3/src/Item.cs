namespace POS3
{
    public class Item
    {
        public string Name { get; set; }
        public decimal Price { get; set; }
    }
}
