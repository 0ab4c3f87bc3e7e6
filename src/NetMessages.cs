using System.Collections.Generic;
using System.Text.Json.Serialization;

// The battle server's messages as GameWorld reads them. On the wire each is a JSON object whose
// "kind" comes first; a frame ("op":"frame") carries them in "data".
public class ReceiveGroup
{
    public uint frame;
    public ReceiveInfo[] data;
}

[JsonPolymorphic(TypeDiscriminatorPropertyName = "kind")]
[JsonDerivedType(typeof(ReceiveControllerInfo), "controller")]
[JsonDerivedType(typeof(ReceivePlayerInfo), "player")]
[JsonDerivedType(typeof(ReceiveNewPlayerInfo), "newPlayer")]
[JsonDerivedType(typeof(ReceiveCreateEatInfo), "eat")]
[JsonDerivedType(typeof(ReceiveCreateWhooseInfo), "whoose")]
[JsonDerivedType(typeof(ReceiveCreateShotInfo), "shot")]
public abstract class ReceiveInfo
{
}

// A player's input of one frame; separate and shot are 1 when pressed.
public class ReceiveControllerInfo : ReceiveInfo
{
    public int userId;
    public float controllerX;
    public float controllerY;
    public int separate;
    public int shot;
}

// The whole state of a player already in the battle (a rejoin, or someone met on joining).
public class ReceivePlayerInfo : ReceiveControllerInfo
{
    public string leagueId;
    public string userName;
    public string area;
    public string dress1;
    public string dress2;
    public string dress3;
    public string dress4;
    // Seconds since the player (re)appeared.
    public float lifeTime;
    public List<PlayerPartInfo> players;
}

public class PlayerPartInfo
{
    public int id;
    public float size;
    public float positionX;
    public float positionY;
    public float speedX;
    public float speedY;
    public float angle;
    public float tempSpeedX;
    public float tempSpeedY;
    public float lastSeparateTime;
}

public class ReceiveNewPlayerInfo : ReceiveInfo
{
    public List<NewPlayerInfo> data;
}

public class NewPlayerInfo
{
    public int userId;
    public string leagueId;
    public string userName;
    public string area;
    public string dress1;
    public string dress2;
    public string dress3;
    public string dress4;
    public float lifeTime;
    public float size;
    public float positionX;
    public float positionY;
}

public class ReceiveCreateEatInfo : ReceiveInfo
{
    public List<EatInfo> data;
}

public class ReceiveCreateWhooseInfo : ReceiveInfo
{
    public List<WhooseInfo> data;
}

public class ReceiveCreateShotInfo : ReceiveInfo
{
    public List<ShotInfo> data;
}

public class EatInfo
{
    public int id;
    public float size;
    public float positionX;
    public float positionY;
}

public class WhooseInfo : EatInfo
{
    public float speedX;
    public float speedY;
    public float baseSize;
}

public class ShotInfo : EatInfo
{
    public float speedX;
    public float speedY;
    public string dress;
    public int colorId;
}

// What the local player sends each step (NetMain.sendInfo).
public class SendPlayerInfo
{
    public int userId;
    public int separate;
    public int shot;
    public float controllerX;
    public float controllerY;
}
