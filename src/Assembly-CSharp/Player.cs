/// <summary>
/// Saved player record, kept as JSON fields. Level starts at 1 and every other field at 0.
/// </summary>
[System.Serializable]
public class Player {
    public int level = 1;
    public int flashCount;
    public int extraTimeCount;
    public int x2PointCount;
    public int selectedWeaponId;
    public int diamonds;
    public int score;
}
