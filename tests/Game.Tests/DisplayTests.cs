/*
 * Checks the weapon and hero displays that read the fixed data after the save is loaded: the
 * current level's weapon name, animation and stat sliders; the equip window's first equipped
 * weapon; and the lose screen's role, chosen from the game mode and the player flags. Each test
 * builds the components by hand and runs frames so their start-up code fills them in.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>G13: hero and weapon display from the fixed data.</summary>
    public class DisplayTests : GameTest
    {
        public DisplayTests() => LoadSave();

        // Level 3 offers weapon 1 (five upgrade levels), level 0 none.
        [Theory]
        [InlineData(3, "霰弹枪", "weapon1", 0.25f, 0.34f, 0.28f)]
        [InlineData(0, " ", null, 0f, 0f, 0f)]
        public void LevelWeaponIsShownWithNameAnimationAndStatSliders(int level, string name, string animation, float power, float speed, float range)
        {
            GameManager.currentLevel = level;
            var hero = Add<LeadHero>("hero");
            var weapon = Add<LeadWeapon>("weapon");
            hero.weaponNameLabel = Add<UILabel>("name", hero.gameObject);
            hero.weaponskeletonAnimation = Add<SkeletonAnimation>("spine", hero.gameObject);
            weapon.weaponNameLabel = Add<UILabel>("name", weapon.gameObject);
            weapon.weaponskeletonAnimation = Add<SkeletonAnimation>("spine", weapon.gameObject);
            // Three sliders, read in order as power, speed and range.
            weapon.weaponsliders = Enumerable.Range(0, 3).Select(i => Add<UISlider>("slider" + i, weapon.gameObject).gameObject.AddComponent<SliderShowEffectUI>()).ToArray();
            EngineHost.Run(1);
            Assert.Equal(new[] { name, name }, new[] { hero.weaponNameLabel.text, weapon.weaponNameLabel.text });
            Assert.Equal(new[] { animation, animation }, new[] { hero.weaponskeletonAnimation.state.Current(0), weapon.weaponskeletonAnimation.state.Current(0) });
            var values = weapon.weaponsliders.Select(s => s.GetComponent<UISlider>().value);
            // Slider values are floats, so each is compared within 1e-4.
            Assert.Equal(new[] { power, speed, range }, values, (a, b) => Mathf.Abs(a - b) < 1e-4f);
        }

        [Theory]
        [InlineData("3,0,0", "3", 2, 130f)]
        [InlineData("5,2,0", "5", 3, 80f)]
        [InlineData("0,2,0", "0", 0, 0f)]
        public void EquipWindowShowsTheFirstEquippedWeapon(string equipped, string name, int atlas, float scale)
        {
            // The first comma-separated entry is shown. In "0,2,0" it is 0, so the slot stays
            // inactive even though a later entry is set.
            Global.savedata.account.weapon = equipped;
            var w = Add<EquipWindow>("equip");
            w.skeletondataAssets = Enumerable.Range(0, 4).Select(i => new SkeletonDataAsset()).ToArray();
            w.weaponskeletonAnimationArr = new[] { Add<SkeletonAnimation>("slot", w.gameObject) };
            EngineHost.Frame();
            var s = w.weaponskeletonAnimationArr[0];
            Assert.Equal((name, atlas > 0), (s.name, s.gameObject.activeSelf));
            if (atlas > 0)
            {
                // The atlas number is 1-based, so atlas 2 is skeletondataAssets[1].
                Assert.Same(w.skeletondataAssets[atlas - 1], s.skeletonDataAsset);
                Assert.Equal(("weapon" + name, scale), (s.state.Current(0), s.transform.localScale.x));
            }
        }

        // P1 plays role 2, P2 role 3, the AI role 4.
        [Theory]
        [InlineData(GameMode.INFINITE, "", 2)]
        [InlineData(GameMode.INFINITE, "P2", 3)]
        [InlineData(GameMode.AIFLGHT, "AI", 4)]
        [InlineData(GameMode.LOCALFLGHT, "", 3)]
        [InlineData(GameMode.LOCALFLGHT, "P1", 2)]
        public void LoseScreenShowsTheRoleOfItsPlayer(GameMode mode, string player, int role)
        {
            GameManager.gamemode = mode;
            (GameManager.nowRoleIDP1, GameManager.nowRoleIDP2, GameManager.pvpCurrentRoleID) = (2, 3, 4);
            var roles = Enumerable.Range(1, 5).Select(i =>
            {
                var r = Add<SkeletonAnimation>("role" + i);
                (r.skeletonDataAsset, r.initialSkinName) = (new SkeletonDataAsset(), "skin" + i);
                return r;
            }).ToArray();
            var g = Obj("lose");
            // Inactive until the roles and flags are set, so the screen picks its role only on
            // activation. LOCALFLGHT with no flag gets P2's role 3, and with P1 it gets role 2.
            g.SetActive(false);
            var skeleton = g.AddComponent<SkeletonAnimation>();
            var lose = g.AddComponent<LoseRoleChange>();
            lose.rolesSkeletondata = roles;
            (lose.isRoleP1, lose.isRoleP2, lose.isAIplayer) = (player == "P1", player == "P2", player == "AI");
            g.SetActive(true);
            Assert.Equal((roles[role - 1].skeletonDataAsset, "skin" + role), (skeleton.skeletonDataAsset, skeleton.initialSkinName));
        }
    }
}
