/*
 * Owns the player's newspaper mailbox and the authored newspaper collection. The collection asset
 * is read during preloading. Initialization then creates the factory, rebuilds the mailbox from
 * the stored record and subscribes to incoming messages. Each delivered newspaper message becomes
 * a newspaper, which is added to the mailbox with a save and a NewspaperArrived event, and the
 * message is then marked opened and removed. Cutscene newspapers live only in memory and drive the
 * read-count achievements.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FluxCore.DataGenerator;
using FluxCore.Social;
using UnityEngine;
using com.calnero.managers;
using com.calnero.managers.exchangeManager;
using com.calnero.socialplatformachievements;
using Zenject;

public sealed class NewspaperManager : ZenjectBaseManager<NewspaperManager>
{
    public event Action<Newspaper> NewspaperArrived;

    [Inject(Id = "NewspaperSprites")] private SpriteCollection Sprites;
    [Inject] private DataManager _dataManager;
    [Inject] private MessageManager _messageManager;
    [Inject] private SocialPlatformAchievementsManager _socialPlatformAchievementsManager;

    /// <summary>
    /// Serves both as the collection asset path and as the data record key for the saved mailbox.
    /// </summary>
    private const string CollectionPath = "Newspapers";

    public NewspaperCollection NewspaperCollection;
    public List<Newspaper> MailboxNewspapers = new List<Newspaper>();
    public List<Newspaper> CutsceneNewspapers = new List<Newspaper>();

    private NewspaperFactory _newspaperFactory;

    protected override bool CanInitialize()
    {
        return base.CanInitialize() &&
               _dataManager.IsReady() &&
               _messageManager.IsReady();
    }

    protected override IEnumerator PreloadAssets()
    {
        ReadCollection<NewspaperCollection>(CollectionPath, (NewspaperCollection collection) =>
        {
            NewspaperCollection = collection;
        });

        yield return WaitForAssets();
    }

    protected override IEnumerator InitializeManager()
    {
        // Created before LoadData, because LoadData builds the mailbox entries through the
        // factory.
        _newspaperFactory = new NewspaperFactory(this);

        LoadData();

        _messageManager.MessageArrived += OnMessageArrived;

        SetManagerReady();

        yield break;
    }

    /// <summary>
    /// Returns null when no definition has the id.
    /// </summary>
    public NewspaperData GetNewspaperData(int id)
    {
        return NewspaperCollection.Newspapers.Find(newspaperData => newspaperData.Id == id);
    }

    public Newspaper CreateNewspaperFromData(NewspaperData data)
    {
        return _newspaperFactory.Create(data);
    }

    /// <summary>
    /// The mailbox is saved before listeners are notified.
    /// </summary>
    public void AddNewspaperToMailbox(Newspaper newspaper)
    {
        MailboxNewspapers.Add(newspaper);
        Save();

        if(NewspaperArrived != null)
            NewspaperArrived(newspaper);
    }

    /// <summary>
    /// The list is not saved, so counts restart each run. Every call past a threshold reports
    /// again; at 12 newspapers, each call reports both the 1 and the 10 achievements.
    /// </summary>
    public void AddCutsceneNewspaperFromData(NewspaperData data)
    {
        var newspaper = _newspaperFactory.Create(data);
        CutsceneNewspapers.Add(newspaper);
        
        //are placed here because there is no external means of achievement tracking in cutscene scene
        if (CutsceneNewspapers.Count >= 1)
        {
            _socialPlatformAchievementsManager.ReportProgress(SocialPlatformAchievementConstants.READ_1_NEWSPAPER, 100);
        }
        
        if (CutsceneNewspapers.Count >= 10)
        {
            _socialPlatformAchievementsManager.ReportProgress(SocialPlatformAchievementConstants.READ_10_NEWSPAPER, 100);
        }
        
        if (CutsceneNewspapers.Count >= 20)
        {
            _socialPlatformAchievementsManager.ReportProgress(SocialPlatformAchievementConstants.READ_20_NEWSPAPER, 100);
        }
    }

    /// <summary>
    /// Removes by reference, since Newspaper does not override Equals.
    /// </summary>
    public void RemoveNewspaper(Newspaper newspaper)
    {
        MailboxNewspapers.Remove(newspaper);
        Save();
    }

    public Sprite GetSprite(string spriteName)
    {
        return Sprites.GetSprite(spriteName);
    }

    /// <summary>
    /// Only messages that are delivered and of newspaper type are taken; each one is moved into the
    /// mailbox and then removed from the message manager.
    /// </summary>
    private void OnMessageArrived(List<FluxMessageInfo> messageList)
    {
        foreach (FluxMessageInfo messageInfo in messageList)
        {
            if (messageInfo.MessageType == FluxMessageType.Newspaper && messageInfo.State == MessageState.Delivered)
            {
                Newspaper newspaper = _newspaperFactory.Create(messageInfo.Message as FluxNewspaperMessage);
                AddNewspaperToMailbox(newspaper);
                
                messageInfo.ChangeState(MessageState.InboxOpened);
                _messageManager.RemoveMessage(messageInfo, true);
            }
        }
    }

    /// <summary>
    /// Skipped until the manager is ready. The stored list is rebuilt from the mailbox on every
    /// save, and isImmediate is passed on to the data manager.
    /// </summary>
    protected override void SaveData(bool isImmediate)
    {
        if (!IsReady())
        {
            return;
        }

        FluxNewspapersData data = _dataManager.GetData<FluxNewspapersData>(CollectionPath);
        data.Newspapers.Clear();

        foreach (Newspaper newspaper in MailboxNewspapers)
        {
            data.Newspapers.Add(newspaper.ToFluxNewspaperData());
        }

        _dataManager.SetData(CollectionPath, data, isImmediate);
    }

    protected override void LoadData()
    {
        FluxNewspapersData data = _dataManager.GetData<FluxNewspapersData>(CollectionPath);
        MailboxNewspapers.Clear();

        foreach (FluxNewspaperData newspaperData in data.Newspapers)
        {
            MailboxNewspapers.Add(_newspaperFactory.Create(newspaperData));
        }
    }

    public override void Dispose()
    {
        base.Dispose();

        _messageManager.MessageArrived -= OnMessageArrived;
    }
}
