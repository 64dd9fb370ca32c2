// The board's prefabs, built inactive as prefabs are: the five tile prefabs (a root whose child 0 is the
// "Tile" object with Tile, its prefab script, RoadControl and the four edge colliders) and the car.
// A tile is a 5 x 5 square centred on its object; north is +z, east is +x.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
    static class Tiles
    {
        /// <summary>The road types in the order the prefab scripts index their position lists.</summary>
        static readonly string[] RoadOrder = { "NE", "SE", "NW", "NS", "EW", "SW" };

        /// <summary>The middle of one edge of the square, N, E, S or W.</summary>
        static Vector3 Edge(char side)
        {
            switch (side)
            {
                case 'N': return new Vector3(0f, 0f, 2.5f);
                case 'E': return new Vector3(2.5f, 0f, 0f);
                case 'S': return new Vector3(0f, 0f, -2.5f);
                default: return new Vector3(-2.5f, 0f, 0f);
            }
        }

        /// <summary>The k-th of n spots in the part of the square that a road of this type leaves free.</summary>
        static Vector3 Beside(string road, int k = 0, int n = 1)
        {
            Vector3 away = (Edge(road[0]) + Edge(road[1])) * -0.5f;
            if (road == "NS") away = new Vector3(1.5f, 0f, 0f);
            if (road == "EW") away = new Vector3(0f, 0f, -1.5f);
            return away + new Vector3((k - (n - 1) / 2f) * 0.8f, 0f, 0f);
        }

        /// <summary>Lays out the spots of one road type side by side.</summary>
        static void Place(List<Transform> spots, string road)
        {
            for (int k = 0; k < spots.Count; k++) spots[k].localPosition = Beside(road, k, spots.Count);
        }

        static List<Transform> Spots(Component script, string field)
        {
            return (List<Transform>)script.GetType().GetField(field).GetValue(script);
        }

        /// <summary>The car: a Transform with CarControl, inactive; the car pool spawns clones.</summary>
        public static Transform Car()
        {
            return Build.Add<CarControl>("Car", null, false).transform;
        }

        /// <summary>
        /// One tile prefab: root (inactive) / "Tile" on layer 12 with a box over its square, Tile (type, layer
        /// mask 12, highlight, SelectedTile, the tile quad, the edge colliders, RoadControl) and the type's script.
        /// </summary>
        public static Transform Prefab(Tile.TileType type, Transform car)
        {
            string name = char.ToUpper(type.ToString()[0]) + type.ToString().Substring(1);
            GameObject root = Build.Obj(name + "TilePrefab", null, false);
            GameObject go = Build.Obj("Tile", root.transform);
            go.layer = 12;
            go.AddComponent<BoxCollider>().size = new Vector3(5f, 0.2f, 5f);
            Tile tile = go.AddComponent<Tile>();
            tile.m_type = type;
            tile.layerMask = 1 << 12;
            tile.tileColliders = Edges(go.transform);
            tile.roadControl = Road(go.transform, car);
            Build.Fill(tile, null, 2, "smog");
            switch (type)
            {
                case Tile.TileType.hotel: Hotel(go); break;
                case Tile.TileType.shop: Shop(go); break;
                case Tile.TileType.taxi: Taxi(go); break;
                default: Park(tile, type == Tile.TileType.park ? 3 : 4); break;
            }
            return root.transform;
        }

        /// <summary>The four edge colliders N, E, S, W on layer 15: thin boxes just inside the square's edges, from below the ground to above it.</summary>
        static GameObject Edges(Transform parent)
        {
            GameObject edges = Build.Obj("tileColliders", parent);
            foreach (char side in "NESW")
            {
                TileCollider edge = Build.Add<TileCollider>(side.ToString(), edges.transform);
                edge.type = (ColliderEnum.ColliderType)Enum.Parse(typeof(ColliderEnum.ColliderType), side.ToString());
                edge.gameObject.layer = 15;
                edge.transform.localPosition = Edge(side) * 0.9f;
                BoxCollider box = edge.gameObject.AddComponent<BoxCollider>();
                box.center = new Vector3(0f, 0.5f, 0f);
                box.size = side == 'N' || side == 'S' ? new Vector3(4f, 2f, 0.5f) : new Vector3(0.5f, 2f, 4f);
            }
            return edges;
        }

        /// <summary>
        /// RoadControl at the tile's centre: the 24 road pieces (hidden), each with its lane as path child 0
        /// (from the first letter's edge through the centre to the second's), the score effects, the car
        /// prefab, no cars on the tile yet.
        /// </summary>
        static RoadControl Road(Transform parent, Transform car)
        {
            RoadControl road = Build.Add<RoadControl>("RoadControl", parent);
            foreach (FieldInfo f in typeof(RoadControl).GetFields().Where(f => f.Name.StartsWith("Road_")))
            {
                GameObject piece = Build.Obj(f.Name, road.transform, false);
                string type = f.Name.Substring(5, 2);
                Lane("RightLane", piece.transform, Edge(type[0]), Edge(type[1]));
                f.SetValue(road, piece);
            }
            road.ScoreCurve = Build.Add<ParticleSystem>("ScoreCurve", road.transform);
            road.ScoreStraight = Build.Add<ParticleSystem>("ScoreStraight", road.transform);
            road.carPrefab = car;
            road.CarsOnTile = new List<Transform>();
            road.RoadEndsChecked = new List<RoadControl>();
            return road;
        }

        static void Lane(string name, Transform piece, Vector3 from, Vector3 to)
        {
            LeanTweenPath path = Build.Add<LeanTweenPath>(name, piece);
            Vector3[] points = { from, Vector3.zero, to };
            path.pts = points.Select((p, i) =>
            {
                Transform pt = Build.Obj("pt" + (i + 1), path.transform).transform;
                pt.localPosition = p + new Vector3(0f, 0.1f, 0f);
                return pt;
            }).ToArray();
        }

        static void Hotel(GameObject go)
        {
            HotelTilePrefab hotel = Build.Fill(go.AddComponent<HotelTilePrefab>(), new Dictionary<string, int> { ["HotelPositions"] = 6 });
            for (int i = 0; i < 6; i++) hotel.HotelPositions[i].localPosition = Beside(RoadOrder[i]);
        }

        static void Shop(GameObject go)
        {
            ShopTilePrefab shop = Build.Fill(go.AddComponent<ShopTilePrefab>(), new Dictionary<string, int> { ["ShopPositions"] = 6 });
            for (int i = 0; i < 6; i++) shop.ShopPositions[i].localPosition = Beside(RoadOrder[i]);
        }

        /// <summary>Two taxis with their impacts and smokes, their positions for each road (Forward is NS, Across EW), the stand's 6 positions.</summary>
        static void Taxi(GameObject go)
        {
            const int taxis = 2;
            var lists = new Dictionary<string, string>
            {
                ["TaxiPositionsNE"] = "NE", ["TaxiPositionsSE"] = "SE", ["TaxiPositionsNW"] = "NW",
                ["TaxiPositionsSW"] = "SW", ["TaxiPositionsForward"] = "NS", ["TaxiPositionsAcross"] = "EW",
            };
            var sizes = lists.Keys.ToDictionary(k => k, k => taxis);
            sizes["TaxiPrefabs"] = sizes["impacts"] = sizes["smokes"] = taxis;
            sizes["TaxiStandPositions"] = 6;
            TaxiTilePrefab taxi = Build.Fill(go.AddComponent<TaxiTilePrefab>(), sizes);
            foreach (var list in lists) Place(Spots(taxi, list.Key), list.Value);
            for (int i = 0; i < 6; i++) taxi.TaxiStandPositions[i].localPosition = Beside(RoadOrder[i]) * 0.5f;
        }

        /// <summary>
        /// A park (3 houses) or the centre park (4): each house a HouseControl (number, tile, house, foundation,
        /// cross, impact, smoke), and 3 or 4 house targets for each road type.
        /// </summary>
        static void Park(Tile tile, int houses)
        {
            Type type = houses == 3 ? typeof(ParkTilePrefab) : typeof(CenterParkTilePrefab);
            Component park = tile.gameObject.AddComponent(type);
            var list = new List<GameObject>();
            for (int i = 1; i <= houses; i++)
            {
                HouseControl house = Build.Add<HouseControl>("houses" + i, tile.transform);
                house.houseNumber = i;
                house.tile = tile;
                Build.Fill(house);
                Build.Hide(house.house, house.cross, house.impact.gameObject, house.smoke.gameObject);
                list.Add(house.gameObject);
            }
            type.GetField("houses").SetValue(park, list);
            Build.Fill(park, RoadOrder.ToDictionary(r => "houseTargets" + r, r => houses));
            foreach (string road in RoadOrder) Place(Spots(park, "houseTargets" + road), road);
        }
    }
}
