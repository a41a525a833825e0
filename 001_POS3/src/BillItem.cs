/*
 * Holds one bill line's name, quantity and price as settable properties.
 */
namespace POS3
{
    public class BillItem
    {
        public string Name { get; set; }
        public int Quantity { get; set; }
        public decimal Price { get; set; }
    }
}
