using System.Linq;
using TMPro;
using UnityAtoms;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;

/// <summary>
/// Sets the behaviour of the main part of the pause menu
/// </summary>
public class InventoryController : MonoBehaviour, ICancelHandler, ISubmitHandler
{
    [SerializeField] private GameObject inventoryPageUp;
    [SerializeField] private GameObject inventoryPageDown;
    [SerializeField] private GameObject inventoryPageCount;

    [SerializeField] private GameObject infoContainer;
    [SerializeField] private GameObject itemDescriptionText;
    [SerializeField] private GameObject itemSprite;
    [SerializeField] private GameObject itemNameText;

    //main panels and labels where text will be written into
    [FormerlySerializedAs("pageUp")] [SerializeField] GameObject diaryPageUp;
    [FormerlySerializedAs("pageDown")] [SerializeField] GameObject diaryPageDown;
    [FormerlySerializedAs("pageCount")] [SerializeField] GameObject diaryPageCount;
    [SerializeField] GameObject diaryCell;
    [SerializeField] GameObject diaryHeader;
    [SerializeField] GameObject diaryEntryText;
    [SerializeField] GameObject diarySubject;
    [SerializeField] GameObject diaryDate;

    //StartView
    [SerializeField] GameObject inventory;
    [SerializeField] GameObject journal;
    [SerializeField] GameObject quest;
    [SerializeField] GameObject settings;
    [SerializeField] GameObject exit;

    //game objects for main views
    [SerializeField] GameObject food;
    [SerializeField] GameObject equipment;
    [SerializeField] GameObject questObjects;
    [SerializeField] private GameObject diary;
    [SerializeField] GameObject diaryListView;
    [SerializeField] GameObject diaryEntryView;

    [SerializeField] GameObject surroundings;
    [SerializeField] private GameObject humans;
    [SerializeField] private GameObject objectentry;

    [SerializeField] GameObject allQuests;
    [SerializeField] GameObject mainQuests;
    [SerializeField] GameObject sideQuests;

    //main blocks which visualize the items
    [SerializeField] GameObject inventoryBoxesNormal;
    [SerializeField] GameObject inventoryBoxesOffset;

    private int currentDiaryListPage = 1;
    private int currentInventoryPage = 1;

    //last state where there was some inventory visible (chacheing important when close inventory or quests are called)
    GameObject lastState;

    [SerializeField] BoolVariable isPaused;
    [SerializeField] private Inventory foodInventory, equipmentInventory, questInventory;

    [SerializeField] private bool debugMode;

    //4x4 fields, visualize all items for each inventory
    [SerializeField] private InventorySlot[] slots;

    //controller, sets the cursor onto a meaningfull view every time a button is pressed
    [SerializeField] private EventSystemProxy eventProxy;
    [SerializeField] private Diary diaryList;
    private Inventory currentInventory;
    [SerializeField] GameObject[] diaryCellArray;
    [SerializeField] GameObject[] itemEffectTexts;

    [Header("Queststuff")] [SerializeField]
    GameObject questDescription;
    Scripts.Questing.QuestJournal questJournal;

    [Header("Size: 10")] [SerializeField] GameObject[] goalCells; //max 10 goals per quest, because to much is to much

    [Header("Size: 20")]
    [SerializeField] GameObject[] questEntryCells; //max 20 quests per page, idk to many for one page is too much as well.

    /// <summary>
    /// a EventSystemProxy, want to save the last position of the cursor wihtin the pause menu
    /// therefor the variable (not at all very nice but works)
    /// </summary>
    public GameObject rememberedState;

    private int currentQuestEntry;

    /// <summary>
    /// Unity Awake Method, setting up debug mode
    /// </summary>
    private void Awake()
    {
        if (debugMode)
        {
            foodInventory.initDebugArray();
        }

        // Needs a scene object named exactly "QuestJournal" with a QuestJournal component when
        // Awake runs; otherwise GetComponent is called on null and throws here.
        questJournal = GameObject.Find("QuestJournal").GetComponent<Scripts.Questing.QuestJournal>();
        // The first pause opens with the inventory menu item selected, since no state has been
        // remembered yet.
        rememberedState = inventory;
    }

    private void Start()
    {
        // Runs in Start, so the diary is emptied every time this component starts.
        diaryList.Clear();
    }

    /// <summary>
    /// Custom Submit Method which can be called when submits are triggered
    /// </summary>
    /// <param name="eventData"></param>
    public void OnSubmit(BaseEventData eventData)
    {
        if (debugMode)
        {
            Debug.Log("Called Submit");
        }
    }

    /// <summary>
    /// Custom Cancel Method which can be called when cancel is triggered
    /// </summary>
    /// <param name="eventData"></param>
    public void OnCancel(BaseEventData eventData)
    {
        if (debugMode)
        {
            Debug.Log("Called Cancel");
        }  
    }
    
    

    //highlight text, when it has the focus on it 
    public void highlightText(BaseEventData eventData)
    {
        eventData.selectedObject.GetComponent<TextMeshProUGUI>().fontStyle = FontStyles.Bold | FontStyles.Italic;
    }

    //unhighlight text, when it looses the focus
    public void unhilightText(BaseEventData eventData)
    {
        eventData.selectedObject.GetComponent<TextMeshProUGUI>().fontStyle = FontStyles.Normal;
    }

    //if game is not paused anymore all is set normal again
    public void updateRememberedState(bool paused)
    {
        if (!paused)
        {
            // Recorded on unpause so LoadRememberedState can put the cursor back where it was when
            // the menu closed.
            rememberedState = eventProxy.currentSelectedGameObject;
        }
    }

    //load the state of the game if it was paused
    //every time the game is paused the game is starting from the start view of the pause menu
    public void LoadRememberedState(bool paused) // => rewind is is neccessary after ingame pages were called
    {
        if (paused)
        {
             //get last state or context of the game, in other words all gameobjects connected to menu piece named "Inventar"/"Journal"/"Aufgaben"/"Einstellungen"/"Beenden"
            eventProxy.SetSelectedGameObject(rememberedState);
            //everything from above can be activated by by the execute method
            try
            {
                // The select event is sent explicitly so the target's ISelectHandler callbacks
                // run; an exception there is only logged and the rest of the restore still runs.
                ExecuteEvents.Execute<ISelectHandler>(rememberedState, new BaseEventData(EventSystem.current),
                    ExecuteEvents.selectHandler);
            }
            catch (System.Exception e)
            {
                Debug.Log("Cant Select the Button/Toggle!");
                Debug.Log(e);
            }

            //now load pages of the game if there were any activated; so if the " lockstate" is triggered pages from all inventories have to be loaded
            //was indead neccessary, because visual issues occured with 
            for (int i = 0; i < slots.Length; i++)
            {
                if (rememberedState == slots[i].gameObject)
                {
                    addItemsToSlotInit();
                    break;
                }
            }
        }
    }

    //reduces amount of code to avoid code duplicates
    public void SelectGameobjectIfActive(GameObject target)
    {
        if (target.activeSelf)
        {
            eventProxy.SetSelectedGameObject(target);
        }
    }

    //load the list of quests, nomatter if main or side quest
    public void LoadActiveQuestList()
    {
        // With no active quests nothing is written, so the cells keep whatever they held before.
        if (questJournal.ActiveQuests().Count == 0)
        {
            if (debugMode)
            {
                Debug.Log("No active QuestEntrys to show!");
            }

            return;
        }

        // Only the first 20 quests are shown and the rest are not paged, so questEntryCells needs
        // at least 20 entries. Each cell gets its quest on the QuestSlot so the hover handlers can
        // read it.
        if (questJournal.ActiveQuests().Count > 20)
        {
            for (int i = 0; i < 20; i++)
            {
                questEntryCells[i].GetComponent<TextMeshProUGUI>().text = questJournal.ActiveQuests()[i].name;


                questEntryCells[i].GetComponent<QuestSlot>().MQuest = questJournal.ActiveQuests()[i];
                questEntryCells[i].SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < questJournal.ActiveQuests().Count; i++)
            {
                questEntryCells[i].GetComponent<TextMeshProUGUI>().text = questJournal.ActiveQuests()[i].name;


                questEntryCells[i].GetComponent<QuestSlot>().MQuest = questJournal.ActiveQuests()[i];
                questEntryCells[i].SetActive(true);
            }
        }
    }

    //load the list of fulfulled quests, nomatter if main or side quest
    public void LoadFinishedQuestList()
    {
        if (questJournal.CompletedQuest().Count == 0)
        {
            if (debugMode)
            {
                Debug.Log("No completed QuestEntrys to show!");
            }

            return;
        }

        // Same 20-cell cap as for active quests.
        if (questJournal.CompletedQuest().Count > 20)
        {
            for (int i = 0; i < 20; i++)
            {
                questEntryCells[i].GetComponent<TextMeshProUGUI>().text = questJournal.CompletedQuest()[i].name;


                questEntryCells[i].GetComponent<QuestSlot>().MQuest = questJournal.CompletedQuest()[i];
                questEntryCells[i].SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < questJournal.CompletedQuest().Count; i++)
            {
                questEntryCells[i].GetComponent<TextMeshProUGUI>().text = questJournal.CompletedQuest()[i].name;


                questEntryCells[i].GetComponent<QuestSlot>().MQuest = questJournal.CompletedQuest()[i];
                questEntryCells[i].SetActive(true);
            }
        }
    }

    //deactivate game object wiht quests, because they might be there already
    public void DeactivateQuestListCells()
    {
        // Walks a fixed 20 cells, so questEntryCells must hold at least 20; clearing MQuest stops
        // a hidden cell from still pointing at an old quest.
        for (int i = 0; i < 20; i++)
        {
            questEntryCells[i].SetActive(false);
            questEntryCells[i].GetComponent<QuestSlot>().MQuest = null;
        }
    }

    //triggered if mouse or cursors is moved over / hovers the game object, then quests are loaded to the gameobjects
    public void LoadQuestDetails(BaseEventData eventData)
    {
        // The selected object must carry a QuestSlot with a quest set, and that quest may have at
        // most as many active goals as goalCells holds (10).
        questDescription.GetComponent<TextMeshProUGUI>().text = eventData.selectedObject.GetComponent<QuestSlot>().MQuest
            .description;
        questDescription.SetActive(true);

        for (int i = 0;
            i < eventData.selectedObject.GetComponent<QuestSlot>().MQuest.ActiveGoals().Count;
            i++)
        {
            goalCells[i].GetComponent<TextMeshProUGUI>().text =
                "+ " + eventData.selectedObject.GetComponent<QuestSlot>().MQuest.ActiveGoals()[i].title;

            //here done some checks which changes the appearence if the goal is completed or active or generally an option which have to be taken care of
            if (eventData.selectedObject.GetComponent<QuestSlot>().MQuest.ActiveGoals()[i].completed)
            {
                goalCells[i].GetComponent<TextMeshProUGUI>().fontStyle = FontStyles.Strikethrough;
            }
            else if (eventData.selectedObject.GetComponent<QuestSlot>().MQuest.ActiveGoals()[i].active)
            {
                goalCells[i].GetComponent<TextMeshProUGUI>().fontStyle = FontStyles.Bold;
            }
            else if (eventData.selectedObject.GetComponent<QuestSlot>().MQuest.ActiveGoals()[i].optional)
            {
                goalCells[i].GetComponent<TextMeshProUGUI>().fontStyle = FontStyles.Italic;
            }
            else
            {
                goalCells[i].GetComponent<TextMeshProUGUI>().fontStyle = FontStyles.Normal;
            }

            goalCells[i].SetActive(true);
        }
    }

    //oposite of the LoadQuestDetails and triggered, when no more hovering is done
    public void UnloadQuestDetails(BaseEventData eventData)
    {
        // Hides as many cells as the hovered quest has active goals, so the slot must still hold
        // the same quest that LoadQuestDetails showed.
        for (int i = 0;
             i < eventData.selectedObject.GetComponent<QuestSlot>().MQuest.ActiveGoals().Count;
             i++)
        {
            goalCells[i].SetActive(false);
        }

        questDescription.SetActive(false);
    }
    //Action: Loads general inventory view, actually loading the border of all inventory cell game objects
    public void ActivateNBoxView()
    {
        if (debugMode)
        {
            Debug.Log("Opening BoxView...");
        }
        //load current game object => which is related to pause menu piece
        GameObject currentState = eventProxy.currentSelectedGameObject;
        


        // Every opening of the grid starts on page 1.
        currentInventoryPage = 1;
        //check if its equal to one of the menu items of the pause menu, if its there called to activate inventory boxes without offset
        if (currentState == food ||
            currentState == equipment ||
            currentState == questObjects ||
            currentState == humans)
        {
            // Remembered so CancelBoxView can return the cursor to the category that opened the
            // grid.
            lastState = eventProxy.currentSelectedGameObject;
            if (debugMode)
            {
                Debug.Log("BoxView sucessfully openend from " + eventProxy.currentSelectedGameObject);
            }

            //if equal to on of the menu items of the pause menu, init items from different menu pieces => inventories
            if (currentState == food )
            {
                currentInventory = foodInventory;
                addItemsToSlotInit();
                
               
            }

            if (currentState == equipment)
            {
                
                currentInventory = equipmentInventory;
                addItemsToSlotInit();
            }

            if (currentState == questObjects )
            {
                
                currentInventory = questInventory;
                addItemsToSlotInit();
            }

            // The cursor moves to the grid only after the slots are filled.
            eventProxy.SetSelectedGameObject(inventoryBoxesNormal);
        }
    }
    //Action: Loads general inventory view, actually loading the border of all inventory cell game objects
    public void LoadInventoryView()
    {
        if (debugMode)
        {
            Debug.Log("Loading Inventory");
        }
        GameObject currentState = eventProxy.currentSelectedGameObject;
        currentInventoryPage = 1;
        if (currentState == food ||
            currentState == equipment ||
            currentState == questObjects ||
            currentState == humans)
        {
            if (currentState == food )
            {
                currentInventory = foodInventory;
                addItemsToSlotInit();
               
            }

            if (currentState == equipment )
            {
                currentInventory = equipmentInventory;
                addItemsToSlotInit();
            }

            if (currentState == questObjects)
            {
                currentInventory = questInventory;
                addItemsToSlotInit();
            }
        }
    }

    public void UnloadInventoryView()
    {
        // Assumes slots holds at least 16 cells, one per field of the 4x4 grid.
        for (int i = 0; i < 16; i++)
        {
            slots[i].ClearSlot();
        }
    }

    //handels adding new items to the game object for each inventory cell / border
    public void addItemsToSlotInit()
    {
        //if there are more items, we have to be able to switch through pages, where 16 = 4x4 is the amount of inventory cells as the size of the page
        inventoryPageDown.SetActive(currentInventoryPage * 16 < currentInventory.storage.Count);
        inventoryPageUp.SetActive(currentInventoryPage > 1);

        //if there are no items able to add, make the inventory empty
        if (currentInventory.storage.Count == 0)
        {
            UnloadInventoryView();
            return;
        }

        //precheck to find out if the amount of items from the inventory.storage.Count is bigger or equal to the next page ahead
        if (currentInventoryPage * 16 < currentInventory.storage.Count)
        {
            for (int i = 0; i < 16; i++)
            {
                slots[i].AddItem
                (
                    (currentInventory.storage.ElementAt(i + (currentInventoryPage - 1) * 16).Key),
                    (currentInventory.storage.ElementAt(i + (currentInventoryPage - 1) * 16).Value)
                );
            }

        } //mayby node needed but helps for 16 items for one page
        else if (currentInventory.storage.Count % 16 == 0)
        {
            for (int i = 0; i < 16; i++)
            {
                slots[i].AddItem
                (
                    (currentInventory.storage.ElementAt(i + (currentInventoryPage - 1) * 16).Key),
                    (currentInventory.storage.ElementAt(i + (currentInventoryPage - 1) * 16).Value)
                );
            }
        }
        else
        {
            // The last page is partly full: 20 items on page 2 fill slots 0 to 3 from items 16 to
            // 19, and slots 4 to 15 are cleared so items from the previous page do not linger.
            int i = 0;
            for (; i < currentInventory.storage.Count % 16; i++)
            {
                slots[i].AddItem
                (
                    (currentInventory.storage.ElementAt(i + (currentInventoryPage - 1) * 16).Key),
                    (currentInventory.storage.ElementAt(i + (currentInventoryPage - 1) * 16).Value)
                );
            }

            if (debugMode)
            {
                Debug.Log("Filled slots 0 to " + i);
            }

            for (; i < 16; i++)
            {
                slots[i].ClearSlot();
            }
        }

        // The page total rounds up: (20 + 15) / 16 = 2, (16 + 15) / 16 = 1.
        inventoryPageCount.GetComponent<TextMeshProUGUI>()
            .SetText("Seite " + currentInventoryPage + " von " + ((currentInventory.storage.Count + 15) / 16));
    }

    //Action: opens views of food, equipment and questobjects (also known as everything over there) but from surroundings
    public void ActivateOffsetBoxView()
    {
        if (debugMode)
        {
            Debug.Log("Opening BoxView with Offset...");
        }

        if (eventProxy.currentSelectedGameObject == surroundings)
        {
            lastState = eventProxy.currentSelectedGameObject;
            eventProxy.SetSelectedGameObject(inventoryBoxesOffset);
            if (debugMode)
            {
                Debug.Log("BoxView with offset sucessfully openend from " + eventProxy.currentSelectedGameObject);
            }
        }
    }

    //select item and write into textfields
    public void SelectItemBoxOrSubmit()
    {
        // The selected object must carry an InventorySlot; an empty slot hides the info panel
        // instead of showing old text.
        InventorySlot itemBox = eventProxy.currentSelectedGameObject.GetComponent<InventorySlot>();
        if (itemBox.IsEmpty)
        {
            infoContainer.SetActive(false);
            return;
        }

        if (debugMode)
        {
            Debug.Log(itemBox.Item);
        }

        infoContainer.SetActive(true);
        itemNameText.GetComponent<TextMeshProUGUI>().SetText((itemBox.Item.ItemName));
        itemDescriptionText.GetComponent<TextMeshProUGUI>().text = (itemBox.Item.Description);
        itemSprite.GetComponent<Image>().sprite = itemBox.Item.Sprite;

        // Always writes four effect lines, so itemEffectTexts and every item's Effects need at
        // least four entries.
        for (int i = 0; i < 4; i++)
        {
            itemEffectTexts[i].GetComponent<TextMeshProUGUI>().text = itemBox.Item.Effects[i];
        }
    }

    public void PageUpInventory()
    {
        currentInventoryPage--;
        inventoryPageDown.SetActive(true);
        if (currentInventoryPage == 1)
        {
            inventoryPageUp.SetActive(false);
        }

        // Any page before the last is full, so all 16 slots are filled with no bounds check.
        for (int i = 0; i < 16; i++)
        {
            slots[i].AddItem
            (
                (currentInventory.storage.ElementAt(i + (currentInventoryPage - 1) * 16).Key),
                (currentInventory.storage.ElementAt(i + (currentInventoryPage - 1) * 16).Value)
            );
        }

        inventoryPageCount.GetComponent<TextMeshProUGUI>()
            .SetText("Seite " + currentInventoryPage + " von " + ((currentInventory.storage.Count + 15) / 16));

        // The cursor goes to page-down, which is always shown here, because page-up may have just
        // been hidden.
        eventProxy.SetSelectedGameObject(inventoryPageDown);
    }

    public void PageDownInventory()
    {
        currentInventoryPage++;
        inventoryPageUp.SetActive(true);
        // Uses <= where addItemsToSlotInit uses <; both send an exactly full page to all 16 slots.
        if ((currentInventoryPage * 16) <= currentInventory.storage.Count)
        {
            for (int i = 0; i < 16; i++)
            {
                slots[i].AddItem
                (
                    (currentInventory.storage.ElementAt(i + (currentInventoryPage - 1) * 16).Key),
                    (currentInventory.storage.ElementAt(i + (currentInventoryPage - 1) * 16).Value)
                );
            }
            
        }
        else if (currentInventory.storage.Count % 16 == 0)
        {
            for (int i = 0; i < 16; i++)
            {
                slots[i].AddItem
                (
                    (currentInventory.storage.ElementAt(i + (currentInventoryPage - 1) * 16).Key),
                    (currentInventory.storage.ElementAt(i + (currentInventoryPage - 1) * 16).Value)
                );
                
            }
        }
        else
        {
            int i = 0;
            for (; i < currentInventory.storage.Count % 16; i++)
            {
                
                slots[i].AddItem
                (
                    (currentInventory.storage.ElementAt(i + (currentInventoryPage - 1) * 16).Key),
                    (currentInventory.storage.ElementAt(i + (currentInventoryPage - 1) * 16).Value)
                );
            }

            for (; i < 16; i++)
            {
                slots[i].ClearSlot();
            }
        }

        inventoryPageCount.GetComponent<TextMeshProUGUI>()
            .SetText( "Seite " + currentInventoryPage + " von " + ((currentInventory.storage.Count + 15) / 16));
        // Evaluated after the increment, so it hides once this page holds the last item.
        inventoryPageDown.SetActive(currentInventoryPage * 16 < currentInventory.storage.Count);
        // The cursor goes to page-up, which is always shown after moving down, because page-down
        // may have just been hidden.
        eventProxy.SetSelectedGameObject(inventoryPageUp);
        
    }

    //cancel needs to jump back to journal
    public void CancelBoxView(BaseEventData eventData)
    {
        currentInventoryPage = 0;
        // Returns the cursor to the category saved when the grid was opened.
        eventProxy.SetSelectedGameObject(lastState);
    }

    public void CancelJournalView(BaseEventData eventData)
    {
        eventProxy.SetSelectedGameObject(journal);
    }

    //cancel needs to jump back to inventory
    public void CancelInventoryView(BaseEventData eventData)
    {
        eventProxy.SetSelectedGameObject(inventory);
    }

    //cancel needs to jump back to quests    
    public void CancelQuestView(BaseEventData eventData)
    {
        eventProxy.SetSelectedGameObject(quest);
    }

    public void CancelSliderView(BaseEventData eventData)
    {
        eventProxy.SetSelectedGameObject(settings);
    }

    public void ShowEntry(DiaryEntry entry)
    {
        diaryEntryView.SetActive(true);
        diaryHeader.GetComponent<TextMeshProUGUI>().SetText(entry.Header);
        diaryDate.GetComponent<TextMeshProUGUI>().SetText(entry.Date);
        diarySubject.GetComponent<TextMeshProUGUI>().SetText(entry.Subject);
        diaryEntryText.GetComponent<TextMeshProUGUI>().SetText(entry.TextOfEntry);
    }

    //diary
    public void OnSubmitDiaryView()
    {
        
        // An empty diary leaves the cursor where it is.
        if (diaryList.Count == 0)
        {
            if (debugMode)
            {
                Debug.Log(diaryList.name + " is Empty.");
            }

            return;
        }

        // The first entry is shown right away and bound to diaryCell; bold marks it as the
        // selected one.
        eventProxy.SetSelectedGameObject(diaryCell);
        ShowEntry(diaryList.Get(0));
        diaryCell.GetComponent<DiarySlot>().Entry = (diaryList.Get(0));
        diaryCell.GetComponent<TextMeshProUGUI>().fontStyle = FontStyles.Bold;
    }

    public void DeselectEntry(BaseEventData eventData)
    {
        eventData.selectedObject.GetComponent<TextMeshProUGUI>().fontStyle = FontStyles.Normal;
    }

    public void SelectEntry(BaseEventData eventData)
    {
        eventData.selectedObject.GetComponent<TextMeshProUGUI>().fontStyle = FontStyles.Bold;
        ShowEntry(eventData.selectedObject.GetComponent<DiarySlot>().Entry);
    }

    public void LoadDiaryEntryListView()
    {
        if (diaryList.Count == 0)
        {
            if (debugMode)
            {
                Debug.Log(diaryList.name + " is Empty. Nothing to show.");
            }

            return;
        }
        // Every load starts on page 1, where page-up has nothing to go back to.
        currentDiaryListPage = 1;
        diaryPageUp.SetActive(false);

        if (debugMode)
        {
            Debug.Log(diaryList.Count);
        }

        // Pages hold 18 entries; the counter only appears with more than 18, e.g. 40 entries gives
        // (40 + 17) / 18 = 3.
        if (diaryList.Count > 18)
        {
            diaryPageDown.SetActive(true);
            diaryPageCount.SetActive(true);
            diaryPageCount.GetComponent<TextMeshProUGUI>().SetText("Seite 1 von " + ((diaryList.Count + 17) / 18));
        }

        for (int i = 0; i < 18; i++)
        {
            // With fewer than 18 entries the loop stops after the last one.
            if (i == diaryList.Count)
            {
                break;
            }

            diaryCellArray[i].SetActive(true);
            diaryCellArray[i].GetComponent<DiarySlot>().Entry = diaryList.Get(i);

            diaryCellArray[i].GetComponent<TextMeshProUGUI>().SetText(diaryList.Get(i).LetterName);
        }
    }

    public void DiaryListPageDown()
    {
        diaryPageUp.SetActive(true);
        currentDiaryListPage++;

        diaryPageCount.GetComponent<TextMeshProUGUI>().SetText( "Seite " + currentDiaryListPage + " von " + ((diaryList.Count + 17) / 18));

        // Same three cases as the inventory paging, with 18 cells instead of 16.
        if ((currentDiaryListPage * 18) <= diaryList.Count)
        {
            for (int i = 0; i < 18; i++)
            {
                diaryCellArray[i].SetActive(true);
                diaryCellArray[i].GetComponent<DiarySlot>().Entry = diaryList.Get(i + (currentDiaryListPage - 1) * 18);

                diaryCellArray[i].GetComponent<TextMeshProUGUI>()
                    .SetText(diaryList.Get(i + (currentDiaryListPage - 1) * 18).LetterName);
            }
        }
        else if (diaryList.Count % 18 == 0)
        {
            for (int i = 0; i < 18; i++)
            {
                diaryCellArray[i].SetActive(true);
                diaryCellArray[i].GetComponent<DiarySlot>().Entry =
                    diaryList.Get(i + (currentDiaryListPage - 1) * 18);

                diaryCellArray[i].GetComponent<TextMeshProUGUI>()
                    .SetText(diaryList.Get(i + (currentDiaryListPage - 1) * 18).LetterName);
            }
        }
        else
        {
            int i = 0;
            for (; i < diaryList.Count % 18; i++)
            {
                diaryCellArray[i].SetActive(true);
                diaryCellArray[i].GetComponent<DiarySlot>().Entry =
                    diaryList.Get(i + (currentDiaryListPage - 1) * 18);

                diaryCellArray[i].GetComponent<TextMeshProUGUI>()
                    .SetText(diaryList.Get(i + (currentDiaryListPage - 1) * 18).LetterName);
            }

            // On a partial last page the cells past the last entry are hidden.
            for (; i < 18; i++)
            {
                diaryCellArray[i].SetActive(false);
            }
        }
        
        // Same as page * 18 >= Count: 36 entries on page 2 gives 37 > 36, so page-down hides.
        if (currentDiaryListPage * 18 + 1 > diaryList.Count) {
            diaryPageDown.SetActive(false); 
        }

        eventProxy.SetSelectedGameObject(diaryCellArray[0]);
    }

    public void DiaryListPageUp()
    {
        diaryPageDown.SetActive(true);
        currentDiaryListPage--;
        diaryPageCount.GetComponent<TextMeshProUGUI>()
            .SetText( "Seite " + currentDiaryListPage + " von " + ((diaryList.Count + 17) / 18));

        // Pages before the last are full, so all 18 cells are reactivated, undoing any hiding done
        // for a partial last page.
        for (int i = 0; i < 18; i++)
        {
            diaryCellArray[i].SetActive(true);
            diaryCellArray[i].GetComponent<DiarySlot>().Entry =
                diaryList.Get(i + (currentDiaryListPage - 1) * 18);

            diaryCellArray[i].GetComponent<TextMeshProUGUI>()
                .SetText(diaryList.Get(i + (currentDiaryListPage - 1) * 18).LetterName);
        }

        if (currentDiaryListPage == 1)
        {
            diaryPageUp.SetActive(false);
        }

        // The cursor lands on the bottom cell, index 17, so diaryCellArray needs 18 entries.
        eventProxy.SetSelectedGameObject(diaryCellArray[17]);
    }
}
