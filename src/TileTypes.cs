/*
 * Per-tile state records: house flags for parks, levels for hotels and shops, and an empty taxi
 * record.
 */
using System.Xml.Serialization;

public class CenterParkTile
{
    public bool House1;
	public bool House2;
	public bool House3;
	public bool House4;
}

public class HotelTile
{
    public int hotelLevel;    
}

public class ParkTile
{
    public bool House1;
	public bool House2;
	public bool House3;
}

public class ShopTile
{
    public int shopLevel;
}

public class TaxiTile
{

}
