/*
 * End-to-end tests that drive the game through a Play session and check shop purchases, edit-mode
 * placement, the object fade toggle, egg mixing and hatching in a nest, and the river's fish eggs.
 * Each test builds its starting save with Player.Start, then sends clicks, touches, drags and
 * waits through Do and Drag. Results are read back from the rendered UI text (Show, Field), from
 * the data manager's dbUser and from live game objects. Refused clicks are read from the raw reply
 * returned by Answer. Several tests restart the session to check that the state was saved.
 */
using System.Linq;
using GameHost;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The shop, edit mode, the object-active toggle, eggs and nests, the river and its fish.</summary>
    public class ShopEditEggRiverTests
    {
        /// <summary>
        /// Every check on saved values goes through this singleton, which Player.Start also writes
        /// to before the restart.
        /// </summary>
        static M_DataManager Data { get { return M_DataManager.Instance; } }

        /// <summary>A player past the tutorial, set up through M_DataManager's own calls and a restart:
        /// hearts, gems, tree level, the animals on the field (discovered), objects owned (and placed where
        /// a position is given), eggs; auto-create off so the field stays as set.</summary>
        sealed class Player
        {
            /// <summary>
            /// Tree level defaults to 2. The river tests raise it to 14 or 15 to reach the river
            /// threshold.
            /// </summary>
            public int coins, gems, treeLevel = 2;
            public int[] animals = new int[0], owned = new int[0], eggs = new int[0];
            /// <summary>
            /// Each entry names an object index and a world position. Start counts it as owned and
            /// also places it.
            /// </summary>
            public (int index, Vector3 at)[] placed = new (int, Vector3)[0];
            /// <summary>
            /// A count of river eggs. When it is above zero, Start opens the river before laying
            /// them.
            /// </summary>
            public int fishEggs;

            /// <summary>
            /// Writes the save in a fixed order: tutorial and auto-create flags, currencies, tree
            /// level, animal 0 discovered, then the animals on the field, the objects,
            /// EditComplete, eggs and fish. The final Restart makes the game load it all.
            /// </summary>
            public Play Start()
            {
                var play = new Play(1);
                M_DataManager dm = Data;
                dm.OnUpdateIsCompleteTutorial();
                dm.OnUpdateIsAutoCreate(false);
                dm.OnUpdateNowCoin(new Keiwando.BigInteger.BigInteger(coins.ToString()));
                dm.OnUpdateNowGem(gems);
                dm.OnUpdateNowHomeTreeLevel(treeLevel);
                // Animal 0 is marked discovered even when no animals are listed.
                dm.OnUpdateNowLiveLevel(LiveType.ANIMAL, 0, 1);
                for (int i = 0; i < animals.Length; i++)
                {
                    // Animals stand in a row at y = 7. Indexes 0, 1 and 2 land at x = -4, -1.5 and
                    // 1, the spots the push test puts objects just under.
                    dm.OnUpdateNowActiveLive(LiveType.ANIMAL, animals[i], new Vector3(-4 + 2.5f * i, 7, 0));
                    dm.OnUpdateNowLiveLevel(LiveType.ANIMAL, animals[i], 1);
                }
                foreach (int o in owned) dm.OnUpdateNowObjectCount(o);
                // A placed object is counted as owned before it is activated at its position, so
                // it uses one of its own copies.
                foreach (var p in placed) { dm.OnUpdateNowObjectCount(p.index); dm.OnUpdateNowActiveObject(p.index, p.at); }
                // EditComplete runs after all placements and before the eggs are laid.
                dm.EditComplete();
                // Eggs go at y = -3 and x = -3 + 6i, so egg 0 is at (-3, -3) and egg 1 at (3, -3).
                // The nest tests drag from those points.
                for (int i = 0; i < eggs.Length; i++) dm.OnUpdateNowActiveLive(LiveType.EGG, eggs[i], new Vector3(-3 + 6 * i, -3, 0));
                if (fishEggs > 0) dm.OnUpdateIsFirstRiverOpen();
                // Fish eggs are spaced 10 apart along y = -70, starting at x = -20.
                for (int i = 0; i < fishEggs; i++) dm.OnUpdateNowActiveLive(LiveType.FISH, 0, new Vector3(-20 + 10 * i, -70, 0));
                play.Restart(2);
                return play;
            }
        }

        /// <summary>
        /// Keeps only the text after the last "field:" marker in the full dump, so field checks
        /// cannot match UI text.
        /// </summary>
        static string Field(Play p) { return p.Show().Split("field:").Last(); }
        /// <summary>
        /// Returns the game's reply to a single command, so a refusal such as "cannot be pressed"
        /// can be asserted on directly.
        /// </summary>
        static string Answer(Play p, string line) { return p.Game.Run(line); }
        static Vector3 Pos(P_Live live) { return live.trans.position; }

        // ---- buying objects ----

        [Fact]
        public void BuyingAnObjectPaysItsPriceWhichRisesPerCopyAndPutsItInTheEditList()
        {
            // With 100 coins, the first copy costs 30 (100 → 70) and the second costs 48 (70 →
            // 22). The third shows 76, which 22 coins cannot pay for.
            using var p = new Player { coins = 100 }.Start();
            const string leaf = "UI/Panels/Shop/Animal/BuyRow(Clone)[0]/";
            p.Do("click UI/Bottom/Shop", "wait 1");
            Assert.Contains(leaf + "elementListButtonCoinText: \"30\"", p.Show(leaf.TrimEnd('/')));

            p.Do("click " + leaf + "elementListButton", "wait 1");
            Assert.Equal("70", Data.dbUser.nowCoin.ToString());
            string row = p.Show(leaf.TrimEnd('/'));
            // "0/1" reads as none placed out of the one copy owned after the first purchase.
            Assert.Contains("elementListObjectCountText: \"0/1\"", row);
            Assert.Contains("elementListButtonCoinText: \"48\"", row);

            p.Do("click " + leaf + "elementListButton", "wait 1");
            Assert.Equal("22", Data.dbUser.nowCoin.ToString());
            Assert.Contains("elementListButtonCoinText: \"76\"", p.Show(leaf.TrimEnd('/')));
            Assert.StartsWith("cannot be pressed", Answer(p, "click " + leaf + "elementListButton"));
            Assert.Equal(2, Data.dbUser.nowObjectCount[0]);
            // Buying flags object 0 as new, and the edit drawer then lists both copies.
            Assert.True(Data.dbUser.isShouldShowNewObject[0]);

            p.Do("click UI/Bottom/Edit", "wait 1");
            Assert.Contains("UI/Edit/Drawer/Animal/EditRow(Clone)[0]/editElementCountText: \"2\"", p.Show());
            Assert.Equal(0, EngineHost.ExceptionCount);
        }

        [Fact]
        public void AGemObjectChargesTheRisingGemPriceItShows()
        {
            // each copy costs the risen gem price, not the base buyPrice (30)
            using var p = new Player { gems = 100 }.Start();
            // Row 25 of the shop list is the gem-priced object this test buys.
            const string tree = "UI/Panels/Shop/Animal/BuyRow(Clone)[25]/";
            p.Do("click UI/Bottom/Shop", "wait 1", "click " + tree + "elementListButton", "wait 1");
            // 100 gems pay 30 for the first copy and 40 for the second, leaving 30. The next copy
            // shows 50, so the third click is refused.
            Assert.Equal(70, Data.dbUser.nowGem);
            Assert.Contains("elementListButtonCoinText: \"40\"", p.Show(tree.TrimEnd('/')));
            p.Do("click " + tree + "elementListButton", "wait 1");
            Assert.Equal(30, Data.dbUser.nowGem);
            Assert.Contains("elementListButtonCoinText: \"50\"", p.Show(tree.TrimEnd('/')));
            Assert.StartsWith("cannot be pressed", Answer(p, "click " + tree + "elementListButton"));
        }

        // ---- buying eggs ----

        [Fact]
        public void BuyingAnEggPaysGemsAndLaysTheEggOnTheFieldForGood()
        {
            // The first egg costs 10 of the 25 gems (25 → 15). With 15 left, Egg1's button is
            // refused.
            using var p = new Player { gems = 25 }.Start();
            p.Do("click UI/Bottom/Shop", "wait 1", "click UI/Panels/Shop/Tabs/Eggs", "wait 1",
                 "click UI/Panels/Shop/Eggs/Egg0/elementListButton", "wait 1");
            Assert.Equal(15, Data.dbUser.nowGem);
            Assert.Contains("egg 0 at (0.0, 0.0)", Field(p));
            Assert.StartsWith("cannot be pressed", Answer(p, "click UI/Panels/Shop/Eggs/Egg1/elementListButton"));

            p.Restart(2);
            // After the restart exactly one egg is in the saved live list, still at the origin.
            Assert.Single(Data.dbUser.nowActiveLive[LiveType.EGG]);
            Assert.Contains("egg 0 at (0.0, 0.0)", Field(p));
        }

        // ---- edit mode ----

        [Fact]
        public void EditModePlacesMovesTurnsAndRemovesObjectsAndTheLayoutIsKept()
        {
            // Two copies of object 0 and one of object 36 are owned and none is placed. The single
            // animal shows how the field looks in edit mode.
            using var p = new Player { animals = new[] { 0 }, owned = new[] { 0, 0, 36 } }.Start();
            p.Do("click UI/Bottom/Edit", "wait 1");
            Assert.Contains("animal 0 faded at", Field(p));

            // placed at the camera centre, on the tree's trunk: red, Done waits
            p.Do("click UI/Edit/Drawer/Animal/EditRow(Clone)[0]/editButton", "wait 1");
            Assert.Contains("object 0 overlapping another red at (0.0, 0.0)", Field(p));
            Assert.StartsWith("cannot be pressed", Answer(p, "click UI/Edit/Done"));
            p.Drag(Vector3.zero, new Vector3(3, 4, 0));
            Assert.Contains("object 0 at (3.0, 4.0)", Field(p));

            p.Do("click UI/Edit/Drawer/Tabs/Deco", "wait 1", "click UI/Edit/Drawer/Deco/EditRow(Clone)[0]/editButton", "wait 1");
            p.Drag(Vector3.zero, new Vector3(0, -6, 0));
            // The touch selects the object at (0, -6) so the remove panel's Rotate button acts on
            // it.
            p.Do("touch 0 -6", "wait 1", "click UI/TouchAndRemove/RemoveButton/Rotate", "wait 1");
            Assert.Contains("object 36 turned 1 at (0.0, -6.0)", Field(p));

            p.Do("click UI/Edit/Drawer/Tabs/Animal", "wait 1", "click UI/Edit/Drawer/Animal/EditRow(Clone)[0]/editButton", "wait 1");
            p.Drag(Vector3.zero, new Vector3(-3, 4, 0));
            // The second copy of object 0 is placed at (-3, 4) and then removed. The drawer count
            // goes back to 1 of the 2 owned.
            p.Do("touch -3 4", "wait 1", "click UI/TouchAndRemove/RemoveButton", "wait 1");
            Assert.DoesNotContain("(-3.0, 4.0)", Field(p));
            Assert.Contains("UI/Edit/Drawer/Animal/EditRow(Clone)[0]/editElementCountText: \"1\"", p.Show());

            p.Do("click UI/Edit/Done", "wait 1");
            // Leaving edit mode with Done brings the faded animal back to normal.
            Assert.Contains("animal 0 at", Field(p));
            p.Restart(2);
            string field = Field(p);
            Assert.Contains("object 0 at (3.0, 4.0)", field);
            Assert.Contains("object 36 turned 1 at (0.0, -6.0)", field);
            // After the restart only one copy of object 0 is counted as active, matching the one
            // left at (3, 4).
            Assert.Equal(1, Data.dbUser.nowActiveObjectCount[0]);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }

        [Fact]
        public void DoneWaitsUntilEveryObjectStandsAloneOnItsOwnGround()
        {
            // Two copies of object 0 for the overlap check, and object 76 for the wrong-ground
            // check.
            using var p = new Player { owned = new[] { 0, 0, 76 } }.Start();
            p.Do("click UI/Bottom/Edit", "wait 1", "click UI/Edit/Drawer/Animal/EditRow(Clone)[0]/editButton", "wait 1");
            p.Drag(Vector3.zero, new Vector3(3, 4, 0));
            p.Do("click UI/Edit/Drawer/Animal/EditRow(Clone)[0]/editButton", "wait 1");
            // The second copy is dragged one unit from the first at (3, 4). The two overlap, so
            // Done is refused.
            p.Drag(Vector3.zero, new Vector3(3, 5, 0));
            Assert.Contains("object 0 overlapping another red at (3.0, 5.0)", Field(p));
            Assert.StartsWith("cannot be pressed", Answer(p, "click UI/Edit/Done"));
            p.Drag(new Vector3(3, 5, 0), new Vector3(-3, 5, 0));
            // Moving it to (-3, 5) separates the two, and Done no longer shows as blocked.
            Assert.DoesNotContain("cannot be pressed", p.Show("UI/Edit/Done"));

            // a river object on land
            p.Do("click UI/Edit/Drawer/Tabs/Fish", "wait 1", "click UI/Edit/Drawer/Fish/EditRow(Clone)[10]/editButton", "wait 1");
            // Object 76 comes from row 10 of the Fish tab. It is dragged onto land at (0, -6) and
            // marked off its ground.
            p.Drag(Vector3.zero, new Vector3(0, -6, 0));
            Assert.Contains("object 76 off its ground red at (0.0, -6.0)", Field(p));
            Assert.StartsWith("cannot be pressed", Answer(p, "click UI/Edit/Done"));
            // Removing the misplaced object clears the last red object, so Done goes through.
            p.Do("touch 0 -6", "wait 1", "click UI/TouchAndRemove/RemoveButton", "wait 1", "click UI/Edit/Done", "wait 1");
        }

        [Fact]
        public void TheAnimalHouseAndTheMagicSpringWorkOnlyWhilePlaced()
        {
            // Objects 80 and 81 start placed below the field, at x = -4 and x = 4.
            using var p = new Player { placed = new[] { (80, new Vector3(-4, -6, 0)), (81, new Vector3(4, -6, 0)) } }.Start();
            // With both placed, the animal limit reads 11 and the create button's gauge gets the
            // special reduction. Once both are removed and Done is pressed, the limit is 10 and
            // the reduction is 0.
            Assert.Contains("UI/Top/Animals/Count: \"0/11\"", p.Show());
            Assert.Equal(VarList.specialEffectObjectGaugeSpeedAmount, GameScene.Last.createButton.specialEffectReduceGaugeSpeed);

            p.Do("click UI/Bottom/Edit", "wait 1", "touch -4 -6", "wait 1", "click UI/TouchAndRemove/RemoveButton", "wait 1",
                 "touch 4 -6", "wait 1", "click UI/TouchAndRemove/RemoveButton", "wait 1", "click UI/Edit/Done", "wait 1");
            Assert.Contains("UI/Top/Animals/Count: \"0/10\"", p.Show());
            Assert.Equal(0f, GameScene.Last.createButton.specialEffectReduceGaugeSpeed);
        }

        // ---- the object-active toggle ----

        [Fact]
        public void TheObjectToggleFadesObjectsAndTheTreeAndIsKept()
        {
            // Object 0 sits at (3, 4) and a nest (object 35) at NestAt. The animal is there to
            // show that animals are not faded.
            using var p = new Player { animals = new[] { 0 }, placed = new[] { (0, new Vector3(3, 4, 0)), (35, NestAt) } }.Start();
            p.Do("click UI/Top/ObjectMode", "wait 1");
            string field = Field(p);
            Assert.Contains("object 0 faded at (3.0, 4.0)", field);
            Assert.Contains("home tree faded", field);
            Assert.Contains("animal 0 at", field);
            // Turning objects off is saved as false and survives the restart that follows.
            Assert.False(Data.dbUser.isNowObjectActiveModeOn);

            p.Restart(2);
            Assert.Contains("object 0 faded at (3.0, 4.0)", Field(p));
            p.Do("click UI/Top/ObjectMode", "wait 1");
            Assert.Contains("object 0 at (3.0, 4.0)", Field(p));
            Assert.Contains("home tree at", Field(p));

            // a nest taken off the field no longer follows the toggle
            var nest = (O_Nest)O_GameFlow.Instance.activeObjectList.Single(o => o is O_Nest);
            p.Do("click UI/Bottom/Edit", "wait 1", "touch 0 -6", "wait 1", "click UI/TouchAndRemove/RemoveButton", "wait 1", "click UI/Edit/Done", "wait 1");
            Assert.False(nest.gameObject.activeSelf);
            // Its alpha is recorded after removal. Toggling again must leave it unchanged.
            float alpha = nest.spriteRenderer[0].color.a;
            p.Do("click UI/Top/ObjectMode", "wait 1");
            Assert.Equal(alpha, nest.spriteRenderer[0].color.a);
        }

        // ---- eggs and nests ----

        static readonly Vector3 NestAt = new Vector3(0, -6, 0);

        [Fact]
        public void AnEggMixedInANestHatchesIntoASpecialAnimalAfterItsTime()
        {
            // Animals 2, 2 and 4 are on the field, a nest is placed and egg 0 lies at (-3, -3).
            // Between them they cover egg 0's recipe.
            using var p = new Player { animals = new[] { 2, 2, 4 }, placed = new[] { (35, NestAt) }, eggs = new[] { 0 } }.Start();
            // tapping the egg alone shows its recipe
            p.Do("touch -3 -3", "wait 1");
            // Part0 counts 2 of the 2 needed, from the two animals of index 2.
            Assert.Contains("UI/Popups/EggInfo/Recipe/Part0/Count: \"2/2\"", p.Show("UI/Popups/EggInfo"));
            p.Do("click UI/Popups/EggInfo/Close", "wait 1");

            p.Drag(new Vector3(-3, -3, 0), NestAt);
            Assert.Contains("UI/Popups/Nest/Recipe/Part1/Count: \"1/1\"", p.Show("UI/Popups/Nest"));
            p.Do("click UI/Popups/Nest/Mix", "wait 1");
            string field = Field(p);
            // Mixing consumes the egg and all three animals. The nest then reports a hatch time in
            // the fifties of seconds.
            Assert.Matches("nest \\(object 35\\), egg 0 hatches in 5\\d s", field);
            Assert.DoesNotContain("animal", field);
            Assert.DoesNotContain("egg 0 at", field);
            Assert.Empty(Data.dbUser.nowActiveLive[LiveType.ANIMAL]);

            p.Do("touch 0 -5.8", "wait 1");
            Assert.Matches("UI/Popups/Egg/Hatch/Time: \"5\\d s\"", p.Show("UI/Popups/Egg"));
            p.Do("click UI/Popups/Egg/Close", "wait 1");

            // the timer outlives a restart; an hour away and it is ready
            p.Restart(2);
            // Only "some seconds" is checked here, because time passes during the restart.
            Assert.Matches("nest \\(object 35\\), egg 0 hatches in \\d+ s", Field(p));
            // The paused stretch triggers the offline popup. It must be dismissed with Receive
            // before the nest can be touched and hatched.
            p.Do("pause", "wait 60", "resume", "wait 1", "click UI/Popups/Offline/Receive", "wait 2", "touch 0 -5.8", "wait 1", "click UI/Popups/Egg/HatchButton", "wait 1");
            field = Field(p);
            Assert.Contains("special 0 at", field);
            Assert.Contains("nest (object 35), empty", field);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }

        [Fact]
        public void MixNeedsEveryAnimalOfTheRecipeOnTheField()
        {
            // Eggs 0 and 1 are laid at (-3, -3) and (3, -3). Egg 1 is the one whose recipe animals
            // are absent.
            using var p = new Player { animals = new[] { 2, 2, 4 }, placed = new[] { (35, NestAt) }, eggs = new[] { 0, 1 } }.Start();
            UI_InGameUINestElement popup = GameScene.Last.uiManager.nestElement;
            // the unicorn egg wants animals 5 and 7: none here
            p.Drag(new Vector3(3, -3, 0), NestAt);
            // Part1 counts 0 of 1, so Mix is refused and the first slot's background stays gray.
            Assert.Contains("UI/Popups/Nest/Recipe/Part1/Count: \"0/1\"", p.Show("UI/Popups/Nest"));
            Assert.StartsWith("cannot be pressed", Answer(p, "click UI/Popups/Nest/Mix"));
            Assert.Equal(Color.gray, popup.nestElementPartsBackImage[0].color);
            p.Do("click UI/Popups/Nest/Close", "wait 1");
            // Dragging the egg back off the nest leaves all three animals unspent and the nest
            // empty.
            p.Drag(NestAt, new Vector3(4, -3, 0));
            Assert.Equal(3, Data.dbUser.nowActiveLive[LiveType.ANIMAL].Count);
            Assert.Contains("nest (object 35), empty", Field(p));

            // the phoenix egg's animals are all here: Mix, and no slot stays gray
            p.Drag(new Vector3(-3, -3, 0), NestAt);
            // The appended newline makes the match succeed only if the Mix line ends right after
            // its path, with no "(cannot be pressed)" suffix, even when it is the last line.
            Assert.Contains("UI/Popups/Nest/Mix\n", p.Show("UI/Popups/Nest") + "\n");
            Assert.Equal(Color.white, popup.nestElementPartsBackImage[0].color);
        }

        [Fact]
        public void AnAnimalMixedAwayWhilePushedOffAnObjectGoesBackToThePoolReadyToBePushedAgain()
        {
            // an object just below each animal of the phoenix egg: walking down, they bump into it
            var below = new[] { -4f, -1.5f, 1f }.Select(x => (0, new Vector3(x, 6, 0)));
            // The nest is added after the three objects, which sit at y = 6, one unit under the
            // animals standing at y = 7.
            using var p = new Player { animals = new[] { 2, 2, 4 }, placed = below.Append((35, NestAt)).ToArray(), eggs = new[] { 0 } }.Start();
            p.Drag(new Vector3(-3, -3, 0), NestAt);
            P_Live pushed = null;
            // Steps up to 3600 frames until some animal's body turns Dynamic, which is how a push
            // shows here.
            for (int i = 0; i < 3600 && pushed == null; i++)
            {
                p.Game.Frame();
                pushed = O_GameFlow.Instance.activeLiveList[LiveType.ANIMAL].FirstOrDefault(a => a.rigid.bodyType == RigidbodyType2D.Dynamic);
            }
            Assert.NotNull(pushed);
            // Mix is clicked with no wait, so the pushed animal is inspected while the push would
            // still be running.
            p.Do("click UI/Popups/Nest/Mix");
            Assert.False(pushed.gameObject.activeSelf);
            Assert.Equal(RigidbodyType2D.Kinematic, pushed.rigid.bodyType);
            Assert.True(pushed.rigidColl.isTrigger);
        }

        [Fact]
        public void HatchWaitsForTheHatchTime()
        {
            using var p = new Player { animals = new[] { 2, 2, 4 }, placed = new[] { (35, NestAt) }, eggs = new[] { 0 } }.Start();
            p.Drag(new Vector3(-3, -3, 0), NestAt);
            // 58 s after mixing, the hatch time is not yet reached and HatchButton is refused. Two
            // more seconds unlock it.
            p.Do("click UI/Popups/Nest/Mix", "wait 58", "touch 0 -5.8", "wait 1");
            Assert.StartsWith("cannot be pressed", Answer(p, "click UI/Popups/Egg/HatchButton"));
            p.Do("wait 2");
            Assert.Contains("UI/Popups/Egg/HatchButton", p.Show("UI/Popups/Egg"));
            p.Do("click UI/Popups/Egg/HatchButton", "wait 1");
            Assert.Contains("special 0 at", Field(p));
        }

        // ---- the river ----

        [Fact]
        public void AtTreeLevel15TheRiverOpensWithFishEggsThatMergeAndSwimBack()
        {
            // 20,000,000 coins is enough to upgrade the tree from 14 to 15.
            using var p = new Player { coins = 20000000, treeLevel = 14 }.Start();
            p.Do("click UI/Bottom/Tree", "wait 1", "click UI/Panels/Tree/HomeTree/elementListButton", "wait 3.5");
            Assert.Equal(15, Data.dbUser.nowHomeTreeLevel);
            // Right after the upgrade the camera is zoomed out to size 80, and the first fish egg
            // cannot be touched yet.
            Assert.Equal(80f, Camera.main.orthographicSize);
            P_Live egg = Assert.Single(O_GameFlow.Instance.activeFishList);
            Assert.False(egg.touchColl.enabled);

            // the camera follows the first egg down its path; at the path's end the egg is in the book and earns
            p.Do("wait 2");
            // Two seconds later the camera is at size 25, well below y = -40, following the egg.
            Assert.Equal(25f, Camera.main.orthographicSize);
            Assert.True(Camera.main.transform.position.y < -40);
            p.Do("wait 6");
            Assert.True(egg.touchColl.enabled);
            Assert.Contains("\"Lv. 1 Fish egg\"", p.Show("UI/Popups/BookDetail"));
            p.Do("click UI/Popups/BookDetail/Close", "wait 20");

            // After 20 s a second egg has appeared. Dragging one onto the other leaves a single
            // fish of index 1 and marks that level as discovered.
            Assert.Equal(2, O_GameFlow.Instance.activeFishList.Count);
            p.Drag(Pos(O_GameFlow.Instance.activeFishList[0]), Pos(O_GameFlow.Instance.activeFishList[1]), 2);
            P_Live fish = Assert.Single(O_GameFlow.Instance.activeFishList, f => f.liveIndex == 1);
            Assert.Equal(1, Data.dbUser.nowLiveLevel[LiveType.FISH][1]);

            p.Do("click UI/Popups/BookDetail/Close", "wait 1");
            // The merged fish is dragged up to y = -45 and let go. It must end below y = -56, back
            // in the river.
            p.Drag(Pos(fish), new Vector3(Pos(fish).x, -45, 0), 3);
            Assert.True(Pos(fish).y < -56, "the fish swam back to the river, now at " + Pos(fish));
            p.Do("click UI/Bottom/Tree", "wait 1");
            // Level 15 is the tree's top, so its button shows MAX and is refused.
            Assert.Contains("HomeTree/elementListButtonCoinText: \"MAX\"", p.Show());
            Assert.StartsWith("cannot be pressed", Answer(p, "click UI/Panels/Tree/HomeTree/elementListButton"));
            Assert.Equal(0, EngineHost.ExceptionCount);
        }

        [Fact]
        public void FishEggsComeOnlyFromLevel15AndBelowTheMaximum()
        {
            using (var p = new Player { treeLevel = 14 }.Start())
            {
                // At tree level 14, no fish egg appears within 30 s.
                p.Do("wait 30");
                Assert.Empty(O_GameFlow.Instance.activeFishList);
            }
            using (var p = new Player { treeLevel = 15, fishEggs = 5 }.Start())
            {
                // With 5 eggs laid at level 15 the counter reads 5/5, and 30 s add none.
                Assert.Contains("UI/Top/Fish/Count: \"5/5\"", p.Show());
                p.Do("wait 30");
                Assert.Equal(5, O_GameFlow.Instance.activeFishList.Count);
                p.Drag(Pos(O_GameFlow.Instance.activeFishList[0]), Pos(O_GameFlow.Instance.activeFishList[1]), 1);
                // A merge leaves 4 (3 eggs and the merged fish). Within 25 s a new egg brings it
                // back to 5, four of them index 0.
                Assert.Equal(4, O_GameFlow.Instance.activeFishList.Count);
                p.Do("wait 25");
                Assert.Equal(5, O_GameFlow.Instance.activeFishList.Count);
                Assert.Equal(4, O_GameFlow.Instance.activeFishList.Count(f => f.liveIndex == 0));
            }
        }
    }
}
