namespace POS3
{
    public enum TableStatus
    {
        Vacant,
        Occupied,
        Unpaid,
        Paid
    }
}
