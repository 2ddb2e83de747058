using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.AddressableAssets;
using Xunit;

namespace Game.Tests
{
    // Parts of the main scene that many jobs reach through MyGame.m or a static singleton: the data base loaded from the
    // asset catalogue by its labels, the controls and the sound manager. The statics they change are put back afterwards.
    public abstract class GameWorldFixture : EngineFixture, IDisposable
    {
        protected readonly List<string> errors = new List<string>();

        protected GameWorldFixture()
        {
            AddressablesCatalog.Clear();
            ResDataBase.isFirstLoad = false;
            Debug.logged += OnLogged;
        }

        void OnLogged(LogType type, string text)
        {
            if (type == LogType.Error || type == LogType.Exception) errors.Add(text);
        }

        void IDisposable.Dispose()
        {
            Debug.logged -= OnLogged;
            AddressablesCatalog.Clear();
            ResDataBase.isFirstLoad = true;
            MyControll.m = null;
            SoundManager.m = null;
            ShakeManager.m = null;
            MyGame.gameStop = false;
            MyGame.modeType = ModeType.None;
            MyGame.difficultyValue = 0;
            GameKeyWord.importantKeyTag.Clear();
            GameKeyWord.isCurrentControll = false;
            GameKeyWord.currnetControllerType = default(ControllerType);
            AchievementManager.isClearTheGame = false;
            AchievementManager.isDLC_Crowdfunding = false;
            AchievementManager.isDLC_Extra = false;
            AchievementManager.isDLC_HalloweenMini = false;
            Dispose();
        }

        protected static T Asset<T>(string name) where T : ScriptableObject
        {
            T asset = ScriptableObject.CreateInstance<T>();
            asset.name = name;
            return asset;
        }

        // A level asset with what its Init reads: music, beat and design texts, hp phases and skill boxes.
        protected static LevelAssetData NewLevel(int index, string beats = "", string design = "")
        {
            var level = Asset<LevelAssetData>("Lv" + index);
            level.index = index;
            level.sound = AudioClip.Create("bgm" + index, 0, 1, 44100, false);
            level.beatTextAsset = new TextAsset(beats) { name = "Level" + index };
            level.designTextAsset = new TextAsset(design) { name = "Design" + index };
            level.processPureHpDatas = new float[0];
            level.processDatas = new float[0];
            level.attackSkillBoxs = new AttackSkillBox[0];
            return level;
        }

        // A one-key-one-line text table in the current language (CH), one "key<TAB>line" per line.
        protected static LanguageAssetData Lang(string name, params string[] lines)
        {
            var lang = Asset<LanguageAssetData>(name);
            lang.asset_CH = new TextAsset(string.Join("\n", lines)) { name = name };
            return lang;
        }

        // A prefab: an object kept under an inactive holder, so it runs nothing itself while its copies do.
        protected static GameObject Prefab(string name, params Type[] components)
        {
            var holder = new GameObject("Prefabs");
            holder.SetActive(false);
            var prefab = new GameObject(name);
            prefab.transform.SetParent(holder.transform);
            foreach (var component in components) prefab.AddComponent(component);
            return prefab;
        }

        // An entity's data asset pointing at its prefab (EnityData.enity, set in the inspector).
        protected static EnityAssetData EntityAsset(Enity prefab)
        {
            var asset = Asset<EnityAssetData>(prefab.name);
            object data = asset.enityData;
            SetField(data, "enity", prefab);
            asset.enityData = (EnityData)data;
            return asset;
        }

        // Puts assets into the catalogue under a label that the data base loads (tEvent, tEquip, tUnlock, tLang, ...).
        protected static void Catalogue(string label, params UnityEngine.Object[] assets)
        {
            foreach (var asset in assets) AddressablesCatalog.Add(label, asset);
        }

        // The data base as the game loads it after the first load: every label in turn, then loadingIsDone.
        protected static ResDataBase LoadResData(params GameObject[] prefabs)
        {
            var res = new GameObject("ResDataBase").AddComponent<ResDataBase>();
            res.gameObjectsRes = prefabs;
            res.effectObjRes = new GameObject[0];
            res.mapZonesRes = new MapZone[0];
            MyGame.m.resDataBase = res;
            res.AddressableLoad();
            Assert.True(Engine.RunUntil(() => res.loadingIsDone, 300));
            return res;
        }

        // The controls with the default key map. Its Start attaches devices and refreshes the settings page, which is
        // not built here, so it is left disabled; ClickButton reads the keys all the same.
        protected static MyControll NewControls()
        {
            var controls = new GameObject("MyControll").AddComponent<MyControll>();
            controls.KeyCodeDefault();
            controls.GamePadDefault();
            controls.enabled = false;
            return controls;
        }

        protected static SoundManager NewSoundManager()
        {
            var go = new GameObject("SoundManager");
            go.SetActive(false);
            var sound = go.AddComponent<SoundManager>();
            sound.commonGroup = new GameObject("common", typeof(AudioSource)).transform;
            sound.typeWordGroup = new GameObject("typeWord", typeof(AudioSource)).transform;
            sound.loopAudioSources = new AudioSource[0];
            go.SetActive(true);
            return sound;
        }

        // One key press: down for a frame, then released for a frame.
        protected static void Press(KeyCode key)
        {
            Input.SetKey(key, true);
            Engine.Step();
            Input.SetKey(key, false);
            Engine.Step();
        }

        // A [SerializeField] private field, as the inspector sets it.
        protected static void SetField(object target, string field, object value)
        {
            FieldInfo info = null;
            for (Type t = target.GetType(); info == null && t != null; t = t.BaseType)
                info = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            Assert.NotNull(info);
            info.SetValue(target, value);
        }
    }
}
