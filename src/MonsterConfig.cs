/*
 * Declares MonsterConfig with a private MonsterWave array, and an empty MonsterWave.
 */
using UnityEngine;

public class MonsterConfig
{
    private MonsterWave[] waves;
}

public class MonsterWave
{
}
