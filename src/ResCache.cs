/*
 * Static caches hold the prefabs that balls and their parts are spawned from. Each prefab loads
 * from Assets on first request and is reused after that. Skins are picked by index: a player or
 * food colorId seeds a Random that yields the same index every time. Stars come from one shared
 * seeded generator, so the run of star picks repeats. Clean drops every cached prefab, and the
 * next request loads it again.
 */
using System;
using System.Collections.Generic;
using SLua;
using Spark;
using TMPro;
using UnityEngine;

public class ResCache
{
    private const string BALL_ASSET_NAME = "pifu/ball";

    private const string BAOZI_ASSET_NAME = "baozi/baozi";

    private const string STAR_ASSET_NAME = "pifu/star";

    private const string WHOOSE_ASSET_NAME = "pifu/whoose";

    /// <summary>
    /// Fixed seed for the star generator, so star choices and sizes follow the same sequence each
    /// run.
    /// </summary>
    private const int starSeed = 10000;

    private static GameObject[] ballPrefabs = new GameObject[5];

    private static GameObject[] baoziPrefabs = new GameObject[5];

    private static GameObject[] starPrefabs = new GameObject[4];

    private static System.Random starRandom = null;

    private static WhooseBall whoosePrefab;

    private static GameObject textPrefab;

    private static RototeSmoothDamp arrowPrefab;

    private static GameObject wudiPrefab;

    private static GameObject back1;

    private static GameObject teamArrow;

    public static Dictionary<string, GameObject> dressObjects = new Dictionary<string, GameObject>();

    public static GameObject GetBallPrefab(int index)
    {
        if (index >= 0 && index <= 4)
        {
            if (ballPrefabs[index] == null)
            {
                // Indices 0 to 4 map to files ball1 to ball5; anything outside that range returns
                // null without loading.
                ballPrefabs[index] = Assets.Load<GameObject>("Prefab/pifu/ball" + (index + 1) + ".prefab");
            }
            return ballPrefabs[index];
        }
        return null;
    }

    public static GameObject GetBaoziPrefab(int index)
    {
        if (index >= 0 && index <= 4)
        {
            if (baoziPrefabs[index] == null)
            {
                baoziPrefabs[index] = Assets.Load<GameObject>("Prefab/baozi/baozi" + (index + 1) + ".prefab");
            }
            return baoziPrefabs[index];
        }
        return null;
    }

    public static GameObject GetStarPrefab(int index)
    {
        if (index >= 0 && index <= 3)
        {
            if (starPrefabs[index] == null)
            {
                // Star files are numbered from zero, so index 0 loads star0, unlike the balls and
                // food, which add one.
                starPrefabs[index] = Assets.Load<GameObject>("Prefab/pifu/star" + index + ".prefab");
            }
            return starPrefabs[index];
        }
        return null;
    }

    public static WhooseBall WhoosePrefab
    {
        get
        {
            return whoosePrefab ?? (whoosePrefab = Assets.Load<WhooseBall>("Prefab/pifu/whoose.prefab"));
        }
    }

    public static GameObject TextPrefab
    {
        get
        {
            return textPrefab ?? (textPrefab = Assets.Load<GameObject>("BaseAssets/Text.prefab"));
        }
    }

    public static RototeSmoothDamp ArrowPrefab
    {
        get
        {
            return arrowPrefab ?? (arrowPrefab = Assets.Load<RototeSmoothDamp>("BaseAssets/Arrow.prefab"));
        }
    }

    public static GameObject WudiPrefab
    {
        get
        {
            return wudiPrefab ?? (wudiPrefab = Assets.Load<GameObject>("Prefab/other/wudi.prefab"));
        }
    }

    public static GameObject Back1
    {
        get
        {
            return back1 ?? (back1 = Assets.Load<GameObject>("BaseAssets/Background1.prefab"));
        }
    }

    public static GameObject TeamArrow
    {
        get
        {
            return teamArrow ?? (teamArrow = Assets.Load<GameObject>("BaseAssets/TeamArrow.prefab"));
        }
    }

    public static T SpawnDress<T>(string dress) where T : Component
    {
        T result;
        // Only a prefab that loaded is cached, so a dress that failed to load is tried again on
        // the next call.
        if (dressObjects.ContainsKey(dress))
        {
            result = PoolManager.Spawn<T>(dressObjects[dress]);
        }
        else
        {
            GameObject gameObject = Assets.Load<GameObject>("Prefab/" + dress + ".prefab");
            if (gameObject)
            {
                dressObjects.Add(dress, gameObject);
            }
            result = PoolManager.Spawn<T>(gameObject);
        }
        return result;
    }

    public static StarBall SpawnStar()
    {
        if(starRandom == null)
        {
            starRandom = new System.Random(starSeed);
        }

        // Picks one of the four star prefabs from the shared generator.
        int rdm = starRandom.Next(0, 4);
        StarBall starBall = PoolManager.Spawn<StarBall>(GetStarPrefab(rdm));

        // The size is drawn once per pooled object. A reused star keeps its first size, and the
        // generator is only consumed for new ones.
        if(!starBall.SizeRandomed)
        {
            starBall.SizeRandomed = true;

            int sd = starRandom.Next(0, 12);
            // sd runs from 0 to 11, giving a scale from 1.2 to 2.3; sd 5 gives 1.7.
            starBall.transform.Find("render").transform.localScale = (1.2f + sd * 0.1f) * Vector3.one;
        }

        return starBall;
    }

    public static PlayerBall SpawnBall(int colorId)
    {
        // A fresh Random seeded with colorId makes the skin depend only on colorId, so the same id
        // always spawns the same of the five balls.
        System.Random random = new System.Random(colorId);
        int index = random.Next(0, 5);
        return PoolManager.Spawn<PlayerBall>(GetBallPrefab(index));
    }

    public static FoodBall SpawnBaozi(int colorId)
    {
        System.Random random = new System.Random(colorId);
        int index = random.Next(0, 5);
        return PoolManager.Spawn<FoodBall>(GetBaoziPrefab(index));
    }

    /// <summary>
    /// Fresh arrays and null fields make every getter reload on next use; starRandom is left as it
    /// is, so the star sequence carries on.
    /// </summary>
    public static void Clean()
    {
        ballPrefabs = new GameObject[5];
        baoziPrefabs = new GameObject[5];
        starPrefabs = new GameObject[4];

        whoosePrefab = null;
        textPrefab = null;
        wudiPrefab = null;
        arrowPrefab = null;
        back1 = null;
        teamArrow = null;

        dressObjects.Clear();
    }
}
