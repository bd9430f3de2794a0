/*
 * Tests small helper types directly, without launching the scene: Android permission names and
 * kinds, the packing of tangent modes and a broken flag into a keyframe, linear tangents on a
 * curve, and the spine importer's lookup tables. The assembly attribute turns off parallel runs
 * for the whole test assembly, because the scene tests share static game state and one prefs file
 * through Game.
 */
using System;
using CurveExtended;
using JALMENIA.Manifest;
using UnityEngine;
using UnitySpineImporter;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class HelperPartsTests
{
    [Fact]
    public void AnPermissionGivesFullNameAndKind()
    {
        Assert.Equal("android.permission.INTERNET", AN_Permission.INTERNET.GetFullName());
        Assert.True(AN_Permission.INTERNET.IsNormalPermission());
        Assert.False(AN_Permission.WRITE_EXTERNAL_STORAGE.IsNormalPermission());
    }

    [Fact]
    public void ManifestPermissionGivesFullNameAndKind()
    {
        Assert.Equal("android.permission.WAKE_LOCK", ManifestPermission.WAKE_LOCK.GetFullName());
        Assert.True(ManifestPermission.WAKE_LOCK.IsNormalPermission());
        Assert.False(ManifestPermission.READ_EXTERNAL_STORAGE.IsNormalPermission());
    }

    [Fact]
    public void KeyframeUtilPacksModesAndBrokenFlag()
    {
        // The in mode is Linear and the out mode is Stepped, so the modes differ and the key
        // counts as broken; the stepped side gets an infinite out tangent.
        Keyframe key = KeyframeUtil.GetNew(1, 2, TangentMode.Linear, TangentMode.Stepped);
        Assert.Equal(TangentMode.Linear, KeyframeUtil.GetKeyTangentMode(key, 0));
        Assert.Equal(TangentMode.Stepped, KeyframeUtil.GetKeyTangentMode(key, 1));
        Assert.True(KeyframeUtil.isKeyBroken(key));
        Assert.Equal(0, key.inTangent);
        Assert.Equal(float.PositiveInfinity, key.outTangent);

        // Keyframe is a struct, so SetKeyBroken, which takes an object, changes this boxed copy;
        // the flag is then read back from the same box, and key itself keeps its old flag.
        object boxed = key;
        KeyframeUtil.SetKeyBroken(boxed, false);
        Assert.False(KeyframeUtil.isKeyBroken(boxed));
        Assert.Equal(TangentMode.Stepped, KeyframeUtil.GetKeyTangentMode((Keyframe)boxed, 1));
    }

    [Fact]
    public void CurveExtensionSetsLinearSlopesAndIgnoresOutOfRange()
    {
        AnimationCurve curve = new AnimationCurve(
            KeyframeUtil.GetNew(0, 0, TangentMode.Linear),
            KeyframeUtil.GetNew(1, 2, TangentMode.Linear),
            KeyframeUtil.GetNew(3, 0, TangentMode.Linear));
        // Worked slopes: from (0,0) to (1,2) is 2/1 = 2, and from (1,2) to (3,0) is -2/2 = -1, so
        // each key's tangents match the segment on that side.
        curve.UpdateAllLinearTangents();
        Assert.Equal(2, curve[0].outTangent);
        Assert.Equal(2, curve[1].inTangent);
        Assert.Equal(-1, curve[1].outTangent);
        Assert.Equal(-1, curve[2].inTangent);

        // Index 3 is one past the last of the three keys and -1 is before the first, so both calls
        // are expected to leave the curve unchanged.
        CurveExtension.UpdateTangentsFromMode(curve, 3);
        CurveExtension.UpdateTangentsFromMode(curve, -1);
        Assert.Equal(-1, curve[2].inTangent);
    }

    [Fact]
    public void SpineImporterLooksUpAttachmentsBySlotAndName()
    {
        GameObject arm = new GameObject("arm");
        AttachmentGOByNameBySlot bySlot = new AttachmentGOByNameBySlot();
        // A null object can be stored under a name; adding the same slot and name a second time
        // throws.
        bySlot.add("left", "arm", arm);
        bySlot.add("left", "hand", null);
        Assert.Same(arm, bySlot.tryGetValue("left", "arm"));
        // An unknown name or slot gives null rather than an exception.
        Assert.Null(bySlot.tryGetValue("left", "leg"));
        Assert.Null(bySlot.tryGetValue("right", "arm"));
        Assert.Throws<ArgumentException>(() => bySlot.add("left", "arm", arm));

        SkinSlot slot = new SkinSlot { attachments = new[] { new SkinSlotAttachment { name = "sword" } } };
        Assert.True(slot.containsAttachment("sword"));
        Assert.False(slot.containsAttachment("shield"));
        Assert.Equal("sword", slot["sword"].name);

        SpriteRenderer sprite = new GameObject("blade").AddComponent<SpriteRenderer>();
        SkinSlotGO slotGO = new SkinSlotGO { innerSprites = new[] { sprite } };
        // The renderers are keyed by their game object's name, here "blade".
        Assert.Same(sprite, slotGO.spriteByName["blade"]);
    }
}
