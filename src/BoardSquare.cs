/*
 * Plain data for one board square: a road flag and road type, the square type, a tile id, a world
 * position and one reference slot for each tile kind.
 */
using UnityEngine;

public class BoardSquare {

    public bool road;
    public RoadTypeEnum.RoadType roadType;

    public HotelTile hotelTile;
    public ParkTile parkTile;
    public TaxiTile taxiTile;
    public ShopTile shopTile;
    public CenterParkTile centerParkTile;
    public Vector3 boardSquarePosition;

    public BoardSquareTypeEnum.BoardSquareType boardSquareType { get; set; }
    public int tileId;
}
