/*
 * Drives whole game runs through the social features and checks what they leave behind: messages
 * in the in-process MamutServer, objects in the UI tree, and achievement progress stored on the
 * device. Each test starts a fresh GameRun and reaches the main scene past its cutscene. It then
 * acts through popups with Click and Part, advances time with Frames, and ends with NoErrors.
 * Friends are put on the server by WithFriends before any social popup opens. Server messages are
 * posted through Send. Every test that calls WithFriends or connects an account keeps a finally
 * block calling FB.LogIn(null), which runs even when an assertion fails.
 */
using System.Collections.Generic;
using System.Linq;
using com.calnero.core.assetloader;
using com.calnero.localization.ui;
using com.calnero.managers.exchangeManager;
using com.calnero.managers.inventoryManager;
using com.calnero.RateApp;
using Facebook.Unity;
using FluxCore;
using FluxCore.DataGenerator;
using FluxCore.Social;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Xunit;
using static Game.Tests.GameRunScenes;

namespace Game.Tests
{
    public class SocialTests
    {
        /// <summary>
        /// Posts a message as any sender: the enum is passed as its int code and the body is
        /// serialized with JsonSupport, so the game reads it as it would any other server message.
        /// </summary>
        private static void Send(string from, string to, FluxMessageType type, FluxMessageBase body)
        {
            MamutServer.SendMessage(from, to, (int)type, JsonSupport.Serialize(body));
        }

        /// <summary>Signs the player in to Facebook with friends of the given levels on the server; answers the player's id.</summary>
        private static string WithFriends(params int[] levels)
        {
            var me = Project<FluxManager>().GetFluxAppUID();
            FB.LogIn("fb-" + me);
            for (int i = 0; i < levels.Length; i++)
            {
                // Friend ids are built from the player's id, so the second friend of player X is
                // X-friend1; the tests use this to read each friend's server mailbox.
                var id = me + "-friend" + i;
                // Each friend gets a Common record whose Level is the matching argument, so
                // WithFriends(3, 7) makes friend0 level 3 and friend1 level 7.
                MamutServer.SetData(id, "Common", JsonSupport.Serialize<SerializableData>(new FluxCommonData { Name = "Friend" + i, Level = levels[i] }));
                MamutServer.AddFriend(me, id);
            }
            return me;
        }

        [Fact]
        public void LifeRequestPopupSendsAndAsksEachFriendOncePerPeriod()
        {
            var run = new GameRun().ToMainScene().FinishCutscene();
            // The try begins before WithFriends, so the FB.LogIn(null) in finally runs for any
            // failure after the sign-in.
            try
            {
                var me = WithFriends(3, 7);
                var popups = Project<PopupManager>();
                var popup = popups.Show<LifeRequestPopup>(new LifeRequestPopupData(true));
                run.Frames(2);
                // Both friends put on the server are listed, one item each.
                Assert.Equal(2, Object.FindObjectsOfType<LifeRequestFriendItem>().Length);
                Click(popup, "SendButton");
                run.Frames(2);
                Assert.False(popups.IsOpen<LifeRequestPopup>());
                // Sending closes the popup and posts one GIFTING message from the player to each
                // friend, 2 in all across the two mailboxes.
                Assert.Equal(2, MamutServer.GetMessages(me + "-friend0").Concat(MamutServer.GetMessages(me + "-friend1")).Count(m => m.SenderId == me && m.Type == (int)FluxMessageType.GIFTING));

                popup = popups.Show<LifeRequestPopup>(new LifeRequestPopupData(true));
                run.Frames(2);
                // A second open in the same period has no friend left to send to, so the all-sent
                // container is active.
                Assert.True(Part(popup, "AllSentContainer").activeSelf);
                popups.Hide<LifeRequestPopup>();
                run.Frames(2);

                // Passing false gives the popup its asking button; friend1's mailbox must then
                // hold exactly one GIFTING_REQUEST.
                popup = popups.Show<LifeRequestPopup>(new LifeRequestPopupData(false));
                run.Frames(2);
                Click(popup, "AskButton");
                run.Frames(2);
                Assert.Single(MamutServer.GetMessages(me + "-friend1"), m => m.Type == (int)FluxMessageType.GIFTING_REQUEST);
                // The earlier send is what completed the SEND_LIFE achievement.
                Assert.Equal(100f, Achievement("SEND_LIFE"));
                run.NoErrors();
            }
            finally { FB.LogIn(null); }
        }
    
        [Fact]
        public void InboxTakesGiftsAnswersRequestsAndGivesTheNpcsTwoLivesEvery48Hours()
        {
            var run = new GameRun().ToMainScene().FinishCutscene();
            try
            {
                var me = WithFriends(3, 7);
                var lives = Project<LifeManager>();
                // Spending one life first leaves room for the lives the accepted gifts add back.
                lives.SpendLife(1, 0);
                // Two gifts and one request arrive, all addressed to the player's own mailbox.
                Send(me + "-friend0", me, FluxMessageType.GIFTING, new FluxGiftMessage(me));
                Send(me + "-friend1", me, FluxMessageType.GIFTING, new FluxGiftMessage(me));
                Send(me + "-friend1", me, FluxMessageType.GIFTING_REQUEST, new FluxGiftRequestMessage(me));
                // Thirty-one steps of 1f give the game time to pull the messages from the server
                // and raise the inbox badge.
                run.Frames(31, 1f);
                Assert.True(Project<BadgeManager>().HasBadge("taskpopup.inbox"));

                Project<PopupManager>().Show<TasksPopup>(new TasksPopupData("InboxTab"));
                run.Frames(2);
                var tab = Object.FindObjectOfType<InboxTab>();
                // Opening the inbox tab clears its badge.
                Assert.False(Project<BadgeManager>().HasBadge("taskpopup.inbox"));
                Click(tab, "FacebookAreaButton");
                // The two area buttons switch between the Facebook news area and the life area,
                // each hiding the other.
                Assert.True(Part(tab, "FacebookNewsArea").activeSelf && !Part(tab, "LifeArea").activeSelf);
                Click(tab, "LifeAreaButton");
                Assert.True(Part(tab, "LifeArea").activeSelf);
                // No NPC gift exists before the 48-hour wait.
                Assert.Null(Object.FindObjectOfType<InboxItemNPCLifeReceived>());
                Click(Object.FindObjectOfType<InboxItemLifeRequest>(), "SendButton");
                // Answering friend1's request sends them exactly one GIFTING message.
                Assert.Single(MamutServer.GetMessages(me + "-friend1"), m => m.Type == (int)FluxMessageType.GIFTING);
                Click(Object.FindObjectOfType<InboxItemLifeReceived>(), "AcceptButton");
                run.Frames(30);
                // Each accepted gift adds one life, so after spending three more between the two
                // accepts the count ends at 3, and both gifts are gone from the manager.
                lives.SpendLife(3, 0);
                Click(Object.FindObjectOfType<InboxItemLifeReceived>(), "AcceptButton");
                run.Frames(30);
                Assert.Equal(3, lives.GetLife());
                Assert.Empty(Project<SocialInteractionManager>().GetGiftMessages());
                Assert.Equal(100f, Achievement("ACCEPT_LIFE"));

                Project<PopupManager>().Hide<TasksPopup>();
                // One step of 48 * 3600 skips the 48 hours after which the NPC item is offered.
                run.Frames(1, 48 * 3600);
                Project<PopupManager>().Show<TasksPopup>(new TasksPopupData("InboxTab"));
                var settings = Project<PopupManager>().Show<SettingsPopup>();
                run.Frames(2);
                Click(settings, "FBButton");
                Project<PopupManager>().Hide<SettingsPopup>();
                // Exactly one NPC gift item is listed once the settings FB button has been
                // clicked.
                Assert.Single(Object.FindObjectsOfType<InboxItemNPCLifeReceived>());
                lives.SpendLife(2, 0);
                Click(Object.FindObjectOfType<InboxItemNPCLifeReceived>(), "AcceptButton");
                Click(Object.FindObjectOfType<TasksPopup>(), "CloseButton");
                run.Frames(30);
                // The NPC gift adds two lives, so 5 here means it gave back exactly the two spent
                // just before; the tasks popup was closed before these frames ran.
                Assert.Equal(5, lives.GetLife());
                Project<PopupManager>().Show<TasksPopup>(new TasksPopupData("InboxTab"));
                run.Frames(2);
                // Once accepted, the NPC item does not come back when the inbox reopens.
                Assert.Null(Object.FindObjectOfType<InboxItemNPCLifeReceived>());
                run.NoErrors();
            }
            finally { FB.LogIn(null); }
        }
    
        [Fact]
        public void InboxNewsListsCommunityNewsThatOpenAndDeleteAndPromotesGamesOnOddWeeks()
        {
            var run = new GameRun().ToMainScene().FinishCutscene();
            var urls = new List<string>();
            // Collects opened URLs from the log. The prefix "Application.OpenURL: " is 21
            // characters long, so Substring(21) keeps only the URL.
            Application.logMessageReceived += (m, s, t) => { if (m.StartsWith("Application.OpenURL: ")) urls.Add(m.Substring(21)); };
            Project<MockScoreManager>().SetLevelCheat(27);
            Open<InboxFacebookNewsArea>();
            run.Frames(2);
            var item = Object.FindObjectOfType<InboxItemCommunityNews>();
            Click(item, "GoButton");
            // The item's Go button opens the news post's page, which is the last URL logged.
            Assert.Equal("https://www.facebook.com/manorcafegame/posts/1", urls.Last());

            // Exactly one community news entry is active, and its popup is shown from that same
            // data.
            var news = Project<CommunityNewsManager>().GetActiveCommunityNews().Single();
            var popup = Project<PopupManager>().Show<CommunityNewsPopup>(null, news);
            run.Frames(2);
            // The title label carries the localization key built from news id 1.
            Assert.Equal("communitynews.1.title", Part(popup, "TitleLabel").GetComponent<LocalizedLabelUI>().localizationKey);
            Click(popup, "GoToFacebookButton");
            run.Frames(2);
            // Going to the page closes the popup.
            Assert.False(Project<PopupManager>().IsOpen<CommunityNewsPopup>());
            Click(item, "DeleteButton");
            run.Frames(1);
            // Unity's overloaded equality makes a destroyed object compare equal to null, so this
            // checks that Delete destroyed the item; the manager then lists no active news.
            Assert.True(item == null);
            Assert.Empty(Project<CommunityNewsManager>().GetActiveCommunityNews());

            // Week 2 is even, so the more-games item destroys itself after Init. Weeks 1 and 3 are
            // odd, and each opens a different game's store link, told apart by how the last URL
            // ends.
            foreach (var week in new[] { 1, 2, 3 })
            {
                var games = Open<InboxItemMoreGames>();
                games.Init(week);
                run.Frames(1);
                if (week == 2) { Assert.True(games == null); continue; }
                Click(games, "PlayButton");
                Assert.EndsWith(week == 1 ? "cafeland" : "cookingtale", urls.Last());
            }
            run.NoErrors();
        }
    
        /// <summary>An achievement's progress, kept on the device while the platform is not signed in.</summary>
        private static float Achievement(string id) { return PlayerPrefs.GetFloat("Achievement.Progress." + id); }

        [Fact]
        public void NewspapersFromTheServerAndFromCutscenesShowAndGrantTheirRewardPacks()
        {
            var run = new GameRun().ToMainScene().FinishCutscene();
            var me = Project<FluxManager>().GetFluxAppUID();
            // The newsdesk posts newspaper 2 to the player as a server message.
            Send("newsdesk", me, FluxMessageType.Newspaper, Project<NewspaperManager>().GetNewspaperData(2).ToFluxNewspaperMessage());
            run.Frames(31, 1f);
            // After the steps, the message has been taken out of the server mailbox.
            Assert.Empty(MamutServer.GetMessages(me));

            // A new run on the same save folder still finds newspaper 2 in the local mailbox, so
            // the message was kept across the restart.
            run = new GameRun(run.SaveFolder).ToMainScene().FinishCutscene();
            var news = Project<NewspaperManager>();
            var popups = Project<PopupManager>();
            var coins = Coins();
            var release = popups.Show<RelaseNewsPopup>(null, news.MailboxNewspapers.Single(n => n.Title == "newspaper.2.title"));
            run.Frames(2);
            // Showing the popup removes the newspaper from the mailbox before anything is claimed.
            Assert.Empty(news.MailboxNewspapers);
            Click(release, "ClaimButton");
            run.Frames(2);
            // Newspaper 2's reward pack is worth 100 coins.
            Assert.Equal(coins + 100, Coins());

            Scene<CutsceneManager>().PlayCutsceneByName("Ep1_End");
            // Clicks through each dialog window until the cutscene opens its newspaper popup.
            run.Until(() =>
            {
                Object.FindObjectOfType<DialogWindow>()?.NextButton.onClick.Invoke();
                return popups.IsOpen<NewspaperPopup>();
            });
            run.Frames(2);
            var paper = Object.FindObjectOfType<NewspaperPopup>();
            Assert.Equal("NewspaperArticles_1", Part(paper, "ContentImage").GetComponent<Image>().sprite.name);
            Assert.Equal("newspaper.1.title", news.CutsceneNewspapers.Single().Title);
            Click(paper, "ClaimButton");
            run.FinishCutscene();
            // Newspaper 1 adds 20 coins on top of the earlier 100, and reading it completes
            // READ_1_NEWSPAPER.
            Assert.Equal(coins + 120, Coins());
            Assert.Equal(100f, Achievement("READ_1_NEWSPAPER"));
            run.NoErrors();
        }
    
        [Fact]
        public void RenamesRecipesAndCoinsBecomePlatformAchievements()
        {
            var run = new GameRun().ToMainScene().FinishCutscene();
            var entry = Project<PopupManager>().Show<NameEnterPopup>(new NameEnterPopupData(false));
            run.Frames(1);
            Part(entry, "NameField").GetComponent<InputField>().text = "Ada";
            Click(entry, "OKButton");
            Project<FoodManager>().AddTaskUnlockedFood(1);
            // Adding 6000 coins passes the 5000 threshold of REACH_5000_COIN.
            Project<InventoryManager>().Process(new ExchangeData(ExchangeType.Score, (int)ScoreType.Coin, 6000), 0);
            run.Frames(2);
            // The rename completes RENAME_PLAYER. One unlocked recipe completes LEARN_1_RECIPE but
            // leaves LEARN_5_RECIPES at 0.
            Assert.Equal(new[] { 100f, 100f, 100f, 0f }, new[] { "RENAME_PLAYER", "LEARN_1_RECIPE", "REACH_5000_COIN", "LEARN_5_RECIPES" }.Select(Achievement));
            run.NoErrors();
        }
    
        [Fact]
        public void LevelUpsAskForARatingAtTheThresholdAndAgainAfterTheCooldown()
        {
            var run = new GameRun().ToMainScene().FinishCutscene();
            var urls = new List<string>();
            // Unlike the news test, the whole log message is kept here, since only the number of
            // opened URLs is checked.
            Application.logMessageReceived += (m, s, t) => { if (m.StartsWith("Application.OpenURL: ")) urls.Add(m); };
            var popups = Project<PopupManager>();
            // Each call raises the level n times, stepping two frames after each raise.
            System.Action<int> levelUps = n => { for (int i = 0; i < n; i++) Project<MockScoreManager>().IncreaseAndCommitLevel(); run.Frames(2); };
            levelUps(8);
            // Eight level-ups stay below the threshold; the ninth opens the rating popup.
            Assert.False(popups.IsOpen<RateAppPopup>());
            levelUps(1);
            Click(Object.FindObjectOfType<RateAppPopup>(), "NoButton");
            run.Frames(2);
            // After a No, forty more level-ups stay silent, so the cooldown is not counted in
            // levels. One step of 3 * 3600 clears it, and the next level-up asks again.
            levelUps(40);
            Assert.False(popups.IsOpen<RateAppPopup>());
            run.Frames(1, 3 * 3600);
            levelUps(1);
            Click(Object.FindObjectOfType<RateAppPopup>(), "YesButton");
            run.Frames(2);
            Click(Object.FindObjectOfType<RateAppPopup>(), "YesButton");
            run.Frames(2);
            // The popup asks for Yes twice, and only one URL is opened across both answers.
            Assert.Single(urls);
            Assert.Equal(100f, Achievement("RATE_APP"));
            run.NoErrors();
        }
    
        [Fact]
        public void ASupportReplyShowsOnTheSettingsBadge()
        {
            var run = new GameRun().ToMainScene().FinishCutscene();
            var settings = Project<PopupManager>().Show<SettingsPopup>();
            run.Frames(1);
            Click(settings, "SupportButton");
            run.Frames(1);
            var support = Object.FindObjectOfType<ZendeskPopup>();
            Part(support, "MessageField").GetComponent<InputField>().text = "My café lost its coins";
            Click(support, "SendButton");
            Zendesk.ZendeskSupport.Answer();
            Engine.SetApplicationFocus(false);
            Engine.SetApplicationFocus(true);
            run.Frames(1);
            // The badge is checked only after the reply and a focus loss and regain, with one
            // frame stepped.
            Assert.True(Part(settings, "NewComment").activeSelf);
            // The helpdesk answers every request sent from this process's runs, so the count is the manager's.
            Assert.True(Project<ZendeskManager>().UpdateCount > 0);
            Assert.Equal(Project<ZendeskManager>().UpdateCount.ToString(), Part(settings, "NewCommentText").GetComponent<TMPro.TextMeshProUGUI>().text);
            run.NoErrors();
        }

        [Fact]
        public void TheFriendsTabListsTheFriendsAndThePlayerByLevel()
        {
            var run = new GameRun().ToMainScene().FinishCutscene();
            try
            {
                WithFriends(3, 7);
                Project<PopupManager>().Show<TasksPopup>(new TasksPopupData("FriendsTab"));
                run.Frames(2);
                var levels = Object.FindObjectsOfType<TaskFriendItem>().Select(item => Part(item, "LevelText").GetComponent<TMPro.TextMeshProUGUI>().text);
                // Items run from the highest level down: friend1 at 7, friend0 at 3, then the
                // player at level 1.
                Assert.Equal(new[] { "7", "3", "1" }, levels);
                run.NoErrors();
            }
            finally { FB.LogIn(null); }
        }

        [Fact]
        public void TheFacebookButtonSignsInWhereFacebookLetsItAndTheFriendsTabUpdates()
        {
            var run = new GameRun().ToMainScene().FinishCutscene();
            try
            {
                var me = Project<FluxManager>().GetFluxAppUID();
                var popups = Project<PopupManager>();
                popups.Show<TasksPopup>(new TasksPopupData("FriendsTab"));
                var settings = popups.Show<SettingsPopup>();
                var button = Part(settings, "FBButton").GetComponent<VendorConnectionButton>();
                run.Frames(1);
                Click(settings, "FBButton");
                // Before FB.LetLogIn, the click leaves the button in Connect.
                Assert.Equal(VendorConnectionButton.ConnectionStates.Connect, button.GetState());
                FB.LetLogIn("fb-" + me);
                Click(settings, "FBButton");
                // Connecting moves only the FB button to Connected. It maps Facebook:fb-<uid> to
                // the player on the server and shows the friends tab's connected area.
                Assert.Equal(VendorConnectionButton.ConnectionStates.Connected, button.GetState());
                Assert.Equal(VendorConnectionButton.ConnectionStates.Connect, Part(settings, "GPButton").GetComponent<VendorConnectionButton>().GetState());
                Assert.Equal(me, MamutServer.GetVendorAccounts()["Facebook:fb-" + me]);
                Assert.True(Part(Object.FindObjectOfType<FriendsTab>(), "ConnectedRightArea").activeSelf);
                Click(settings, "FBButton");
                run.Frames(1);
                // After the third click only one friend item is listed, since no friends were put
                // on the server.
                Assert.Single(Object.FindObjectsOfType<TaskFriendItem>());
                run.NoErrors();
            }
            finally { FB.LogIn(null); }
        }
    }
}
