/*
 * Plain records passed to the logging and analytics calls: units, equipment and collection entries
 * by id with level, quality, index or star, and an order owner known only by role id.
 */
namespace ETModel
{
    public class UnitEns
    {
        public int UnitId { get; set; }
        public int Level { get; set; }
        public int Quality { get; set; }
    }

    public class EquipEns
    {
        public int ClassId { get; set; }
        public int Level { get; set; }
        public int Index { get; set; }
    }

    public class CollectionEns
    {
        public int ClassId { get; set; }
        public int Star { get; set; }
    }

    public class OrderComponent
    {
        public class Owner
        {
            public long RoleId { get; set; }
        }
    }
}
