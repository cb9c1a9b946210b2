namespace ETModel
{
    /// <summary>
    /// A player and its role point at each other.
    /// </summary>
    public class Player
    {
        public long Id { get; set; }
        public Role Role { get; set; }
    }

    public class Role
    {
        public long Id { get; set; }
        public int Level { get; set; }
        public Player Player { get; set; }
    }
}
