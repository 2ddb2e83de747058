/*
 * Checks that JsonManager.LoadTriggerCounters hands the saved battle-resume fields back to the
 * story event manager. The save object is serialized and parsed with JsonUtility first, so it
 * arrives as a loaded file would, and it is put in place through two non-public fields instead of
 * a file.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // What a loaded save hands back to the story for the resume after a battle.
    public class SaveResumeTests : EngineFixture
    {
        static T Plain<T>(string name) where T : Component
        {
            var go = new GameObject(name);
            go.SetActive(false);
            return go.AddComponent<T>();
        }

        /// <summary>
        /// Sets a non-public instance field by name. If no such field exists, GetField returns null
        /// and SetValue throws.
        /// </summary>
        static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
        }

        [Fact]
        public void LoadingASaveMadeAtABattleEndRestoresTheStoryObjectItReplays()
        {
            MyGame m = NewMyGame();
            m.resDataBase = Plain<ResDataBase>("ResDataBase");
            m.storyEventManager = Plain<StoryEventManager>("StoryEventManager");
            m.uiMapCompass = Plain<UIMapCompass>("UIMapCompass");
            m.uiMessageCall = Plain<UIMessageCall>("UIMessageCall");
            var saves = new GameObject("JsonManager").AddComponent<JsonManager>();
            // As SaveJson(0, 2) writes it after a battle won against the third story object of "evt_talk".
            var saved = new JsonObject(new List<EventTriggerCounter>(), new List<StoryEventJsonObject>(), new List<StoryEventDerivativeObject>(),
                new List<SceneEventTriggerJsonObject>(), new List<PlayerLevelState>(), new List<EquipmentItem>(), new List<EquipmentItem>(),
                new List<string>(), "Zone05", 1, Vector2.zero, 0f, ModeType.Story, 2, "evt_talk", 2, null, new List<MapSectionJsonObject>());
            // The JSON round trip keeps only what JsonUtility serializes, as reading a real save
            // would.
            saved = JsonUtility.FromJson<JsonObject>(JsonUtility.ToJson(saved));
            Set(saves, "loaddingInJsonObject", saved);
            // Both fields are set because LoadTriggerCounters reads the loaded object, and
            // isCanLoad is set alongside it.
            Set(saves, "isCanLoad", true);

            saves.LoadTriggerCounters();

            // The saved tag "evt_talk" and index 2 become the story manager's last trigger tag and
            // battle story object index.
            Assert.Equal("evt_talk", m.storyEventManager.lastTriggerEventTagName);
            Assert.Equal(2, m.storyEventManager.triggerBattleStoryObjectIndex);
        }
    }
}
