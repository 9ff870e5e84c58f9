/*
 * Holds one enemy's tuning values and parses them from a tab-separated sheet row. TakeDamage
 * subtracts damage and reports whether hp has reached zero. ParserRecord fills indexString, maxHp
 * and the movement and firing fields, while hp, indexNum and distToTarget keep their defaults.
 */
using System.Globalization;
using DefineDatas;
using UnityEngine;

[System.Serializable]
public class EnemyInfo
{
    public int indexNum;
    public string indexString;

    public float hp = 100f;
    public float maxHp = 100f;
    public float moveSpeed = 5f;
    public float angularSpeed = 720f;
    public float playerDetectingRange = 10f;
    public float playerChaseRange = 50f;
    public float basicBulletSpeed = 5f;
    public float basicBulletFireInterval = 2f;
    public float minDistToTarget = 8f;
    public float maxDistToTarget = 16f;
    public float distToTarget;

    /// <summary>
    /// hp is not clamped: 30 hp taking 50 leaves -20 and returns true. Callers decide what happens
    /// at death.
    /// </summary>
    public virtual bool TakeDamage(float srcDamage)
    {
        this.hp -= srcDamage;

        if (this.hp <= 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Only rows whose first cell is "#" are data. Column 1 is skipped, and the fields then follow
    /// in a fixed column order starting at column 2. Numbers are read with a dot for the decimal
    /// point, whatever the device's language.
    /// </summary>
    public static EnemyInfo ParserRecord(string enemyInfoRecord)
    {
        string[] attrArr = enemyInfoRecord.Split('\t');

        if (attrArr == null || attrArr[0] != "#")
        {
            return null;
        }

        EnemyInfo enemyInfo = new EnemyInfo();

        // Fields use columns 2 to 11, so a data row needs at least twelve cells or the indexing
        // throws.
        int cur = 2;

        enemyInfo.indexString = attrArr[cur];
        // Only maxHp is read from the row, so a parsed enemy starts at hp 100 whatever its maxHp.
        enemyInfo.maxHp = float.Parse(attrArr[++cur], CultureInfo.InvariantCulture);
        enemyInfo.moveSpeed = float.Parse(attrArr[++cur], CultureInfo.InvariantCulture);
        enemyInfo.angularSpeed = float.Parse(attrArr[++cur], CultureInfo.InvariantCulture);
        enemyInfo.playerDetectingRange = float.Parse(attrArr[++cur], CultureInfo.InvariantCulture);
        enemyInfo.playerChaseRange = float.Parse(attrArr[++cur], CultureInfo.InvariantCulture);
        enemyInfo.basicBulletSpeed = float.Parse(attrArr[++cur], CultureInfo.InvariantCulture);
        enemyInfo.basicBulletFireInterval = float.Parse(attrArr[++cur], CultureInfo.InvariantCulture);
        enemyInfo.minDistToTarget = float.Parse(attrArr[++cur], CultureInfo.InvariantCulture);
        enemyInfo.maxDistToTarget = float.Parse(attrArr[++cur], CultureInfo.InvariantCulture);

        return enemyInfo;
    }
}
