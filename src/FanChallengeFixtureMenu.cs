/*
 * Shows the player's fan challenge status and sends them on to the play, table, merchandise, rank
 * and about views. init applies the stored fan colours, wires the buttons, records each panel's
 * home position and requests the player's details. On success, fanPlayerDetailsReceived fills
 * level, rank, fixture, results bar, league table and merch display, then writes the details back
 * to settings. That write compares the received merch list with the stored one and plays a popup
 * for the first new item. The tween coroutines slide panels off-screen and back to the recorded
 * positions, and the tweening and dontMove flags make button clicks and coroutines wait for each
 * other.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FanChallengeFixtureMenu : Menu
{
	private const float FAN_BAR_WIDTH = 455.0f;
	/// <summary>
	/// Denominator of the merch stats text: 5 unlocked items show as "5 / 27".
	/// </summary>
	private const int TOTAL_MERCHANDISE_ITEMS = 27;

	/// <summary>
	/// Bounding box in texture pixels that getNewMerchSpriteMaxScaling fits a merch sprite into,
	/// keeping its aspect ratio.
	/// </summary>
	private static readonly int newMerchItemMaxWidth = 465;
	private static readonly int newMerchItemMaxHeight = 465;

	public Transform detailsBox;
	public Transform fixtureBox;
	public Transform tableBox;
	public Transform merchBox;
	public Transform newMerchBox;

	public FixtureCharacterShow playerTeamCharacter;
	public FixtureCharacterShow opponentTeamCharacter;

	public TextMesh nameField;
	public TextMesh levelField;
	public TextMesh fanField;
	public TextMesh rankField;
	public TextMesh timeRemainingField;
	public TextMesh tablePanelTitle;
	public TextMesh merchPanelTitle;
	public TextMesh merchStats;
	public CCText playerTeamField;
	public CCText opponentTeamField;
	public CCText aboutTitle;
	public CCText aboutBody;
	public CCText connectionError;
	public CCText schedulingTitle;
	public CCText schedulingBody;
	public CCText merchUnlockedText;

	public SpriteRenderer rankRenderer;
	public Sprite[] rankLevels;

	public GameObject newMerchFloater;
	
	/// <summary>
	/// Taken from newMerchBox in init and played by showNewMerchandiseCR using the clip named
	/// below.
	/// </summary>
	private Animation newMerchAnim;
	private const string newMerchAnimName = "NewMerch_Anim";
	
	public FanChallengeTablePanel tablePanel;
	public GameObject fixtureLoader;
	public GameObject tableLoader;
	public GameObject fixtureDetails;
	public GameObject fixtureDetailsOffline;
	public GameObject aboutPanel;
	public GameObject schedulingPanel;
	public GameObject tableConnectionWarning;
	public ValueBarTexturedDoubleEnded resultsToDateBar;
	public Transform latestMerchPosition;
		
	public Material merchandiseMaterial;
	
	public Button aboutButton;
	public Button aboutButtonOffline;
	public Button playButton;
	public Button tableButton;
	public Button merchButton;
	public Button rankButton;
	
	public Transform headerLogo;
	public Transform headerText;
		
	/// <summary>
	/// Home positions captured in init before any panel is moved; every tween-in returns panels to
	/// these, and tweenOut uses aboutPanelPos as the about panel's visible spot.
	/// </summary>
	private Vector3 aboutPanelPos;
	private Vector3 detailsBoxPos;
	private Vector3 fixtureBoxPos;
	private Vector3 tableBoxPos;
	private Vector3 merchBoxPos;
	private Vector3 headerLogoPos;
	private Vector3 headerTextPos;
	private Vector3 newMerchBoxPos;
	
	/// <summary>
	/// Fixture end time in the units of StickUtil.getUnixEpochNow; while it is zero Update shows no
	/// countdown.
	/// </summary>
	private long endTime;
	/// <summary>
	/// Set before tweenOut to make it open the about panel instead of hiding the details box;
	/// tweenIn and tweenInFromMain clear it.
	/// </summary>
	private bool showingAbout;
	/// <summary>
	/// True while the new-merch popup holds the fixture box's slot, so the tween-out routines slide
	/// the popup away instead of the fixture box.
	/// </summary>
	private bool showingNewMerchBox;
	
	/// <summary>
	/// The item currently displayed in the merch box; a newer announced item replaces and destroys
	/// it, and OnDestroy destroys it.
	/// </summary>
	private MerchandiseItem newMerchItem;
	
	/// <summary>
	/// Set from the server reply; fillMerchandiseBox builds nothing while it is null.
	/// </summary>
	private FanTeam playerFanTeam;
	
	/// <summary>
	/// Held for the whole run of showNewMerchandiseCR; button handlers ignore clicks while it is
	/// set and backToMainCR waits for it.
	/// </summary>
	private bool dontMove;


	public override void init()
	{
		App.instance.SetMenuBackgroundForTeam(null);
		
		string primaryFanColor = SettingsStore.retrieveSetting<string>(SettingsIds.fcPrimaryColour);
		string secondaryFanColor = SettingsStore.retrieveSetting<string>(SettingsIds.fcSecondaryColour);
		// Tints the shared merchandise material only when both stored colours exist; otherwise the
		// material keeps its current colours.
		if(primaryFanColor != null && secondaryFanColor != null)
		{
			Color fanColurMainCol = StickUtil.hexToColor(primaryFanColor);
			Color fanColurDetailOutCol = StickUtil.hexToColor(secondaryFanColor);
						
			merchandiseMaterial.SetColor("_TintColor", fanColurMainCol);
			merchandiseMaterial.SetColor("_ColorDetailIn", Color.black);		
			merchandiseMaterial.SetColor("_ColorDetailOut", fanColurDetailOutCol);
		}
		
		newMerchAnim = newMerchBox.gameObject.GetComponent<Animation>();
		fixtureDetails.SetActive(false);
		fixtureDetailsOffline.SetActive(false);
		tableConnectionWarning.SetActive(false);
		schedulingPanel.SetActive(false);
		
		showingAbout = false;
		showingNewMerchBox = false;
		
		backButton.click += onBackButtonClicked;
		aboutButtonOffline.click += onAboutButtonClicked;
		aboutButton.click += onAboutButtonClicked;
		playButton.click += onPlayButtonClicked;
		// OnEnable has already added this handler when the menu was instantiated.
		tableButton.click -= onTableButtonClicked;
		tableButton.click += onTableButtonClicked;
		merchButton.click += onMerchButtonClicked;
		rankButton.click += onRankButtonClick;
		
		base.init();
		
		// The details arrive later through the two events subscribed below; until then the fixture
		// and table loaders stay visible.
		int playerId = SettingsStore.retrieveSetting<int>(SettingsIds.playerId);
		GarteNoLogin sportsLogin = new GarteNoLogin();
		sportsLogin.retrieveFanChallengePlayerDetails(playerId);
		sportsLogin.retrieveFanChallengePlayerDetailsComplete += fanPlayerDetailsReceived;
		sportsLogin.retrieveFanChallengePlayerDetailsFailed += fanPlayerDetailsFailed;
		
		// Positions must be read here, before newMerchBox is parked off-screen and before any
		// tween moves a panel.
		aboutPanelPos = aboutPanel.transform.position;
		detailsBoxPos = detailsBox.transform.position;
		fixtureBoxPos = fixtureBox.transform.position;
		tableBoxPos = tableBox.transform.position;
		merchBoxPos = merchBox.transform.position;
		headerLogoPos = headerLogo.position;
		headerTextPos = headerText.position;
		
		newMerchBoxPos = newMerchBox.position;
		
		// newMerchBox waits off-screen to the right until showNewMerchandiseCR slides it to
		// newMerchBoxPos.
		newMerchBox.position = TweenHelper.getTargetPosition(newMerchBox.position, TweenHelper.instance.right, TweenHelper.TargetType.JUST_X);
		
		// White is the fallback when no colour is stored; fanPlayerDetailsReceived later recolours
		// the name and fan fields with the received team colour.
		Color mainColourCol = Color.white;
		string mainColour = SettingsStore.retrieveSetting<string>(SettingsIds.fcPrimaryColour);
		if(mainColour != null)
		{
			mainColourCol = StickUtil.hexToColor(mainColour);
		}
		nameField.text = SettingsStore.retrieveSetting<string>(SettingsIds.playerFullName);
		nameField.color = mainColourCol;

		string teamName = SettingsStore.retrieveSetting<string>(SettingsIds.fcPlayerTeam);
		// Without a stored team name the fan field stays as it is until the server reply fills it.
		if(teamName != null)
		{			
			fanField.text = teamName.ToUpper() + " " + StringsStore.retrieve("fcFan");
			fanField.color = mainColourCol;
		}
		
		merchPanelTitle.text = StringsStore.retrieve("fcMerchandise");
		aboutTitle.Text = StringsStore.retrieve("fcAboutTitle");
		aboutBody.Text = StringsStore.retrieve("fcAbout") + "\n\n" + StringsStore.retrieve("frAbout");
		connectionError.Text = StringsStore.retrieve("Check your internet connection").ToUpper();
		schedulingTitle.Text = StringsStore.retrieve("fcFixtureProcessingHeader");
		schedulingBody.Text = StringsStore.retrieve("fcFixtureProcessing");
		merchUnlockedText.Text = StringsStore.retrieve("fcMerchUnlocked");
		
		resultsToDateBar.init(string.Empty);
	}
	
	/// <summary>
	/// Success callback of the details request. playerFanTeam must be set before
	/// fillMerchandiseBox, which needs it to build the displayed item.
	/// </summary>
	void fanPlayerDetailsReceived(FanChallengePlayerStatusData fanTeamData)
	{
		playerFanTeam = fanTeamData.playerData.fanTeam;
		
		fillMerchandiseBox();
		
		Color teamColour = StickUtil.hexToColor(fanTeamData.playerData.fanTeam.primaryColour);

		App.instance.SetMenuBackgroundForTeam(fanTeamData.playerData.fanTeam);
		
		fixtureLoader.SetActive(false);
		string[] unlockedMerchandise= fanTeamData.merchandise;
		
		// Append the correct count of unlocked merch to the `/ {max}` string.
		merchStats.text = unlockedMerchandise.Length + " / " + TOTAL_MERCHANDISE_ITEMS;

		int playerLevel = 0;
		int playerRankIndex = 0;

		// parseLevel splits the received level into a display level and a rank index through its
		// ref arguments.
		FanChallengePlayerData.parseLevel(fanTeamData.playerData.level, ref playerLevel, ref playerRankIndex);
		ProgressStore.checkFanChallengeUnlockablesForLevel(playerLevel);
	
		rankField.text = playerLevel.ToString();
		levelField.text = StringsStore.retrieve("fcLevel" + playerLevel).ToUpper();
		fanField.text = fanTeamData.playerData.fanTeam.name.ToUpper() +  " " + StringsStore.retrieve("fcFan");
		fanField.color = teamColour;
		nameField.color = teamColour;
		
		// A fixture id of zero means scheduling is still in progress: the scheduling panel is
		// shown and the endTime field is left as it was, so no countdown starts from this reply.
		if(fanTeamData.fixtureData.fixtureId == 0)
		{
			//no fixture,scheduiling in progress		
			schedulingPanel.SetActive(true);
			fixtureDetails.SetActive(false);
		}
		else
		{
			SettingsStore.storeOpponentTeam(fanTeamData.fixtureData.opponentTeam);
			
			playerTeamField.Text = fanTeamData.fixtureData.playerTeam.name.ToUpper();
			opponentTeamField.Text = fanTeamData.fixtureData.opponentTeam.name.ToUpper();
	
			// The rank index is 1-based into rankLevels; index 3 uses rankLevels[2], and 0 clears
			// the sprite.
			if(playerRankIndex > 0)
			{
				rankRenderer.sprite = rankLevels[playerRankIndex - 1];
			}
			else
			{
				rankRenderer.sprite = null;
			}
			
			endTime = fanTeamData.fixtureData.endTime;
			
			playerTeamCharacter.init(fanTeamData.fixtureData.playerTeam);
			opponentTeamCharacter.init(fanTeamData.fixtureData.opponentTeam);
			
			resultsToDateBar.fillBarLeft.color = StickUtil.hexToColor(fanTeamData.fixtureData.playerTeam.primaryColour);
			// The right fill takes an opponent colour chosen to contrast with the player team's
			// left fill.
			resultsToDateBar.fillBarRight.color = fanTeamData.fixtureData.opponentTeam.getContrastingColour(resultsToDateBar.fillBarLeft.color);
			
			// Left share is the player's fraction of all points: 30 to 10 gives 0.75 left and 0.25
			// right. With both at zero the division is skipped and each side keeps 0.5.
			float left = 0.5f;
			float playerTeamPointsF = fanTeamData.fixtureData.playerTeamPoints;
			float opponentTeamPointsF = fanTeamData.fixtureData.opponentTeamPoints;
			if(opponentTeamPointsF + playerTeamPointsF != 0f)
			{
				left = playerTeamPointsF / (opponentTeamPointsF + playerTeamPointsF);
			}			
			resultsToDateBar.setTargetValues(left, 1f - left, true);

			fixtureDetails.SetActive(true);
		}

		tableLoader.SetActive(false);
		tablePanelTitle.text = fanTeamData.leagueData.name.ToUpper();
		tablePanel.init(fanTeamData.leagueData.table);

		// Stored after display. storePlayerDetails reads the previous merch list before
		// overwriting it, which is what makes new-item detection work.
		storePlayerDetails(fanTeamData.playerData.level,fanTeamData.playerData.fanTeam.name.ToUpper(),fanTeamData.fixtureData.endTime,unlockedMerchandise);
	}

   	/// <summary>
   	/// Builds the merch box item once, while newMerchItem is null. It uses the key last announced
   	/// by showNewMerchandiseCR, or "merchPoster" when none is stored. The item is scaled to half
   	/// its fit-in-box scale, the same size the popup hands over. If creation fails or the team is
   	/// still null, newMerchItem stays null and the next call retries.
   	/// </summary>
   	private void fillMerchandiseBox()
   	{
      	if(newMerchItem == null)
		{
			// Load "New Merchandise" puff panel.
			string newItem = SettingsStore.retrieveSetting<string>(SettingsIds.fcMerchandiseDisplay);
			if(newItem == null)
			{
				newItem = "merchPoster";
			}

			MerchandiseItem thisNewMerchItem = MerchandiseManager.instance.createMerchItemForKey(newItem);
			if(thisNewMerchItem != null && playerFanTeam != null)
			{
				thisNewMerchItem.init(playerFanTeam, true, newItem, null, true);

				Sprite scalingReferenceSprite = thisNewMerchItem.getScalingReferenceSprite();
				float spriteScaling = getNewMerchSpriteMaxScaling(scalingReferenceSprite);
				thisNewMerchItem.transform.localScale = new Vector3(spriteScaling / 2, spriteScaling / 2, 1);

				thisNewMerchItem.transform.parent = merchBox.transform;
				thisNewMerchItem.transform.localPosition = latestMerchPosition.localPosition;

				newMerchItem = thisNewMerchItem;
			}
		}
    }

	/// <summary>
	/// The unlocked list is stored only after checkForNewMerchandise has compared it with the old
	/// one. Only the first new item gets a popup.
	/// </summary>
	private void storePlayerDetails(float playerLevel, string playerTeam, int endTime, string[] unlockedMerchandise)
	{
		SettingsStore.storeSetting(SettingsIds.fcPlayerLevel, playerLevel);
		SettingsStore.storeSetting(SettingsIds.fcPlayerTeam, playerTeam);
		
		SettingsStore.storeSetting(SettingsIds.fcEndTime, endTime);
		
		List<string> newMerchandise = null;
		int newItemsUnlocked = checkForNewMerchandise(unlockedMerchandise, ref newMerchandise);
		// The count check runs first, so newMerchandise, which is null when nothing is new, is
		// never read in that case.
		if(newItemsUnlocked > 0 && newMerchandise.Count > 0)
		{
			StartCoroutine(showNewMerchandiseCR(newMerchandise[0]));
		}

		// Saved as a comma-joined string, which checkForNewMerchandise splits on the next visit.
		string unlock = string.Join(",", unlockedMerchandise);
		SettingsStore.storeSetting(SettingsIds.fcUnlockedMerchandise, unlock);
	}
	
	/// <summary>
	/// Returns how many received items are missing from the stored comma-separated list and lists
	/// them in merchOut, which stays null when there are none. Stored "a,b" and received [a,b,c]
	/// gives 1 and ["c"]. With no stored list it returns 0, so nothing is announced on a first
	/// visit. A new item repeated in the input is counted each time.
	/// </summary>
	private int checkForNewMerchandise(string[] newMerchandise, ref List<string> merchOut)
	{
		int result = 0;
		merchOut = null;

		if(newMerchandise != null && newMerchandise.Length > 0)
		{
			string lastMerchandise = SettingsStore.retrieveSetting<string>(SettingsIds.fcUnlockedMerchandise);
			if(lastMerchandise != null && lastMerchandise.Length > 0)
			{
				string[] separator = new string[]{ "," };
				string[] lastMerchandiseArray = lastMerchandise.Split (separator, System.StringSplitOptions.RemoveEmptyEntries);
				List<string> lastMerchandiseList = new List<string>(lastMerchandiseArray);
				foreach(string item in newMerchandise)
				{
					if(lastMerchandiseList.Contains(item) == false)
					{
						if(merchOut == null)
						{
							merchOut = new List<string>();
						}

						// New item found (ie not in the last unlocked merchandise list)
						merchOut.Add(item);
						result++;
					}
				}
			}
		}
		
		return result;
	}
	
	/// <summary>
	/// Failure callback: hides both loaders and shows the offline details, about button and table
	/// warning; endTime is not set, so no countdown appears.
	/// </summary>
	void fanPlayerDetailsFailed(string error)
	{
		fixtureLoader.SetActive(false);
		tableLoader.SetActive(false);
		fixtureDetailsOffline.SetActive(true);
		aboutButton.gameObject.SetActive(true);
		tableConnectionWarning.SetActive(true);
	}

	/// <summary>
	/// Refreshes the countdown every frame: with endTime 1000 and now 940, the formatter gets 60.
	/// </summary>
	void Update()
	{
		if(endTime != 0)
		{
			long remaining = endTime - StickUtil.getUnixEpochNow();
			
			timeRemainingField.text = StickUtil.formatFanChallengeTime(remaining, true);
		}
	}

	/// <summary>
	/// Returning from the about view, the details box never left, so only the about panel slides
	/// off to the right. Otherwise the details box and about panel are first snapped off to the
	/// right. Fixture and table boxes are snapped left and slide home with staggered delays. The
	/// merch box slides home from wherever it sits, and the new-merch popup is snapped back out of
	/// view.
	/// </summary>
	public override IEnumerator tweenIn()
	{
		App.instance.showBanner();
		tweening = true;
		GoTweenFlow flow = new GoTweenFlow();

		if(!showingAbout)
		{
			detailsBox.position = TweenHelper.getTargetPosition(detailsBox.position, TweenHelper.instance.right, TweenHelper.TargetType.JUST_X);			
			aboutPanel.transform.position = TweenHelper.getTargetPosition(aboutPanel.transform.position, TweenHelper.instance.right, TweenHelper.TargetType.JUST_X);
		}
		else
		{
			flow.insert(0, createPosTween(aboutPanel.transform, TweenHelper.getTargetPosition(aboutPanel.transform.position, TweenHelper.instance.right, TweenHelper.TargetType.JUST_X)));
		}
		
		fixtureBox.position =  TweenHelper.getTargetPosition(fixtureBox.position, TweenHelper.instance.left, TweenHelper.TargetType.JUST_X);	
		newMerchBox.position = TweenHelper.getTargetPosition(newMerchBox.position, TweenHelper.instance.right, TweenHelper.TargetType.JUST_X);
		tableBox.position = TweenHelper.getTargetPosition(tableBox.position, TweenHelper.instance.left, TweenHelper.TargetType.JUST_X);

		if(!showingAbout)
		{
			flow.insert(0, createPosTween(detailsBox, detailsBoxPos));
		}
		
		flow.insert(0.6f, createPosTween(fixtureBox, fixtureBoxPos));	
		flow.insert(0.3f, createPosTween(tableBox, tableBoxPos));
		flow.insert(0.2f, createPosTween(merchBox, merchBoxPos));
		
	   	flow.play();
		
		// Polls once per frame until the flow finishes, then frees it before releasing the
		// tweening flag.
		while(flow.state != GoTweenState.Complete)
		{
			yield return null;
		}
		
		flow.destroy();
		
		tweening = false;
		showingAbout = false;
	}
	
	/// <summary>
	/// Entry from the main menu: like tweenIn, but the header logo and text and the merch box are
	/// also snapped off-screen first. The about view is always treated as closed.
	/// </summary>
	public IEnumerator tweenInFromMain()
	{
		App.instance.showBanner();
		tweening = true;
		GoTweenFlow flow = new GoTweenFlow();
		
		detailsBox.position = TweenHelper.getTargetPosition(detailsBox.position, TweenHelper.instance.right, TweenHelper.TargetType.JUST_X);			
		aboutPanel.transform.position = TweenHelper.getTargetPosition(aboutPanel.transform.position, TweenHelper.instance.right, TweenHelper.TargetType.JUST_X);
		headerLogo.position = TweenHelper.getTargetPosition(headerLogo.position, TweenHelper.instance.right, TweenHelper.TargetType.JUST_X);
		headerText.position = TweenHelper.getTargetPosition(headerText.position, TweenHelper.instance.left, TweenHelper.TargetType.JUST_X);
		
		fixtureBox.position =  TweenHelper.getTargetPosition(fixtureBox.position, TweenHelper.instance.left, TweenHelper.TargetType.JUST_X);	
		tableBox.position = TweenHelper.getTargetPosition(tableBox.position, TweenHelper.instance.left, TweenHelper.TargetType.JUST_X);
		merchBox.position = TweenHelper.getTargetPosition(merchBox.position, TweenHelper.instance.right, TweenHelper.TargetType.JUST_X);
		
		flow.insert(0, createPosTween(detailsBox, detailsBoxPos));
		
		flow.insert(0.6f, createPosTween(fixtureBox, fixtureBoxPos));	
		flow.insert(0.3f, createPosTween(tableBox, tableBoxPos));
		flow.insert(0.2f, createPosTween(merchBox, merchBoxPos));
		flow.insert(0, createPosTween(headerLogo, headerLogoPos));
		flow.insert(0, createPosTween(headerText, headerTextPos));
		
	   	flow.play();
		
		while(flow.state != GoTweenState.Complete)
		{
			yield return null;
		}
		
		flow.destroy();
		
		tweening = false;
		showingAbout = false;
	}

	/// <summary>
	/// With showingAbout set, the about panel is placed off to the right and slides to its home
	/// after 0.5 s while the details box stays. Otherwise the details box slides right. Whichever
	/// of fixture box or popup holds the slot leaves left, along with the table box, while the
	/// merch box leaves right.
	/// </summary>
	public override IEnumerator tweenOut()
	{
		tweening = true;
		GoTweenFlow flow = new GoTweenFlow();
		
		if(!showingAbout)
		{
			flow.insert(0, createPosTween(detailsBox, TweenHelper.getTargetPosition(detailsBox.position, TweenHelper.instance.right, TweenHelper.TargetType.JUST_X)));
		}
		else
		{
			aboutPanel.transform.position = TweenHelper.getTargetPosition(aboutPanel.transform.position, TweenHelper.instance.right, TweenHelper.TargetType.JUST_X);
			flow.insert(0.5f, createPosTween(aboutPanel.transform, aboutPanelPos));
		}
		
		if(!showingNewMerchBox)
		{
			flow.insert(0.4f, createPosTween(fixtureBox, TweenHelper.getTargetPosition(fixtureBox.position, TweenHelper.instance.left, TweenHelper.TargetType.JUST_X)));
		}
		else
		{
			flow.insert(0.4f, createPosTween(newMerchBox, TweenHelper.getTargetPosition(newMerchBox.position, TweenHelper.instance.left, TweenHelper.TargetType.JUST_X)));
		}


		flow.insert(0.3f, createPosTween(tableBox, TweenHelper.getTargetPosition(tableBox.position, TweenHelper.instance.left, TweenHelper.TargetType.JUST_X)));
		flow.insert(0.1f, createPosTween(merchBox, TweenHelper.getTargetPosition(merchBox.position, TweenHelper.instance.right, TweenHelper.TargetType.JUST_X)));
		
	   	flow.play();
		
		while(flow.state != GoTweenState.Complete)
		{
			yield return null;
		}
		
		flow.destroy();
		tweening = false;
	}
	
	/// <summary>
	/// Same as tweenOut, with the header logo and text also sliding off for the return to the main
	/// menu.
	/// </summary>
	public IEnumerator tweenOutToMain()
	{
		tweening = true;
		GoTweenFlow flow = new GoTweenFlow();
		
		if(!showingAbout)
		{
			flow.insert(0, createPosTween(detailsBox, TweenHelper.getTargetPosition(detailsBox.position, TweenHelper.instance.right, TweenHelper.TargetType.JUST_X)));
		}
		else
		{
			aboutPanel.transform.position = TweenHelper.getTargetPosition(aboutPanel.transform.position, TweenHelper.instance.right, TweenHelper.TargetType.JUST_X);
			flow.insert(0.5f, createPosTween(aboutPanel.transform, aboutPanelPos));
		}
		
		flow.insert(0, createPosTween(headerLogo, TweenHelper.getTargetPosition(headerLogo.position, TweenHelper.instance.right, TweenHelper.TargetType.JUST_X)));
		flow.insert(0, createPosTween(headerText, TweenHelper.getTargetPosition(headerText.position, TweenHelper.instance.left, TweenHelper.TargetType.JUST_X)));
		
		if(!showingNewMerchBox)
		{
			flow.insert(0.4f, createPosTween(fixtureBox, TweenHelper.getTargetPosition(fixtureBox.position, TweenHelper.instance.left, TweenHelper.TargetType.JUST_X)));
		}
		else
		{
			flow.insert(0.4f, createPosTween(newMerchBox, TweenHelper.getTargetPosition(newMerchBox.position, TweenHelper.instance.left, TweenHelper.TargetType.JUST_X)));
		}

		flow.insert(0.3f, createPosTween(tableBox, TweenHelper.getTargetPosition(tableBox.position, TweenHelper.instance.left, TweenHelper.TargetType.JUST_X)));
		flow.insert(0.1f, createPosTween(merchBox, TweenHelper.getTargetPosition(merchBox.position, TweenHelper.instance.right, TweenHelper.TargetType.JUST_X)));
		
	   	flow.play();
		
		while(flow.state != GoTweenState.Complete)
		{
			yield return null;
		}
		
		flow.destroy();
		tweening = false;
	}

	/// <summary>
	/// Picks the smaller of the two axis ratios so both sides fit the 465 box, using the texture's
	/// size. A 930x465 texture gives min(0.5, 1) = 0.5.
	/// </summary>
	private float getNewMerchSpriteMaxScaling(Sprite sprite)
  	{
		float ratio = 1.0f;		

		int width = sprite.texture.width;
		int height = sprite.texture.height;

		ratio = Mathf.Min((float)newMerchItemMaxWidth / width, (float)newMerchItemMaxHeight / height);

		return ratio;
	}

	/// <summary>
	/// Stores the key first so the next fillMerchandiseBox shows this item. Then it waits for the
	/// results bar to stop and for any other tween. It swaps the fixture box for the popup, plays
	/// the unlock animation and moves the item into the merch box. It ends by swapping the boxes
	/// back. If item creation fails, the popup still slides in and out but no animation plays and
	/// the merch box keeps its current item.
	/// </summary>
	private IEnumerator showNewMerchandiseCR(string newItem)
	{
		SettingsStore.storeSetting(SettingsIds.fcMerchandiseDisplay, newItem);
     
       	dontMove = true;
	   
	   	while(resultsToDateBar.isMoving())
	   	{
		   	yield return new WaitForSeconds(0.1f);
		}

		if(!showingNewMerchBox)
		{
			MerchandiseItem thisNewMerchItem = MerchandiseManager.instance.createMerchItemForKey(newItem);
			if(thisNewMerchItem != null)
			{
				thisNewMerchItem.init(playerFanTeam, true, newItem, null, true);
				thisNewMerchItem.transform.parent = newMerchFloater.transform;
				thisNewMerchItem.transform.localPosition = new Vector3(0, 0, -100.0f);

				// A scaling of -1 means the item has no preset scale, so it is fitted to the 465
				// box instead.
				float spriteScaling = thisNewMerchItem.scaling;
				if(spriteScaling == -1f)
				{
					Sprite scalingReferenceSprite = thisNewMerchItem.getScalingReferenceSprite();
					spriteScaling = getNewMerchSpriteMaxScaling(scalingReferenceSprite);
				}
				thisNewMerchItem.transform.localScale = new Vector3(spriteScaling, spriteScaling, 1);
			}
			
		   	// Waits out any running tween, then claims the tweening flag so button handlers and
		   	// other tweens hold off until the sequence ends.
		   	while(tweening == true)
	   		{			
				yield return new WaitForSeconds(0.1f);
			}
			
			tweening = true;
			GoTweenFlow flow = new GoTweenFlow();

			flow.insert(0.1f, createPosTween(fixtureBox, TweenHelper.getTargetPosition(fixtureBox.position, TweenHelper.instance.left, TweenHelper.TargetType.JUST_X)));
			flow.play();
			
			while(flow.state != GoTweenState.Complete)
			{
				yield return null;
			}
			
			flow.destroy();
			flow = new GoTweenFlow();
			flow.insert(0.1f, createPosTween(newMerchBox, newMerchBoxPos));
			flow.play();
			
			while(flow.state != GoTweenState.Complete)
			{
				yield return null;
			}
			
			flow.destroy();
			showingNewMerchBox = true;

			yield return new WaitForSeconds(0.1f);

			if(thisNewMerchItem != null)
			{
				// Restarts the clip from its beginning at 0.6 speed; the loop below waits for it
				// to finish.
				newMerchAnim[newMerchAnimName].normalizedTime = 0.0f;
				newMerchAnim[newMerchAnimName].speed = 0.6f;
				newMerchAnim.Play();
				
				while(newMerchAnim.isPlaying == true)
				{
					yield return new WaitForSeconds(0.1f);
				}

				// The previously displayed item is destroyed so the merch box holds only the
				// newest one.
				if(newMerchItem != null)
				{
					newMerchItem.gameObject.SetActive(false);
					GameObject.Destroy(newMerchItem.gameObject);
				}

				thisNewMerchItem.transform.parent = merchBox.transform;
				thisNewMerchItem.transform.localPosition = latestMerchPosition.localPosition;
				// The merch panel shows it at half its popup scale.
				thisNewMerchItem.transform.localScale = new Vector3(thisNewMerchItem.transform.localScale.x / 2, thisNewMerchItem.transform.localScale.y / 2, 1);

				newMerchItem = thisNewMerchItem;
			}

			yield return new WaitForSeconds(0.1f);

			flow = new GoTweenFlow();
			flow.insert(0.1f, createPosTween(newMerchBox, TweenHelper.getTargetPosition(newMerchBox.position, TweenHelper.instance.right, TweenHelper.TargetType.JUST_X)));
			flow.play();
			
			while(flow.state != GoTweenState.Complete)
			{
				yield return null;
			}
			
			flow.destroy();
			flow = new GoTweenFlow();
			flow.insert(0.1f, createPosTween(fixtureBox, fixtureBoxPos));
			flow.play();
			
			while(flow.state != GoTweenState.Complete)
			{
				yield return null;
			}
			
			flow.destroy();
			tweening = false;
			showingNewMerchBox = false;	
		}

       	// Cleared on both paths, including when a popup was already showing and nothing ran.
       	dontMove = false;
	   
	   	yield return null;	
	}

	private void tweenInFromAbout()
	{
		StartCoroutine(tweenIn());	
	}
	
	/// <summary>
	/// Ignored while tweening or during the merch popup. From the about view it only brings the
	/// boxes back; otherwise it leaves to the main menu.
	/// </summary>
	private void onBackButtonClicked()
	{
		if(!tweening && !dontMove)
		{
			if(showingAbout)
			{
				tweenInFromAbout();
			}
			else
			{
				StartCoroutine(backToMainCR());
			}
		}
	}

	private IEnumerator backToMainCR()
	{
		// Polls every 0.1 s until no tween or merch popup is running before starting the
		// transition.
		while (tweening || dontMove)
		{
			yield return new WaitForSeconds(0.1f);
		}

		yield return StartCoroutine(App.instance.tweenBackFromFanChallenge());
	}

	private void onAboutButtonClicked()
	{
		if(!tweening && !dontMove)
		{
			StartCoroutine(onAboutButtonClickedCR());
		}
	}
	
	/// <summary>
	/// The flag must be set before tweenOut runs so that it takes the branch that brings the about
	/// panel in.
	/// </summary>
	private IEnumerator onAboutButtonClickedCR()
	{
		showingAbout = true;
		yield return StartCoroutine(tweenOut());
	}
	
	private void onPlayButtonClicked()
	{
		if(!tweening && !dontMove)
		{ 
			StartCoroutine(onPlayButtonClickedCR());
		}
	}
	
	private IEnumerator onPlayButtonClickedCR()
	{
		yield return StartCoroutine(App.instance.showFanChallengePreMatchMenu());
	}
	
	/// <summary>
	/// Unsubscribes itself before opening the league tables, so further clicks do nothing until
	/// OnEnable adds the handler again.
	/// </summary>
	private void onTableButtonClicked()
	{
		if(!tweening && !dontMove)
		{
			tableButton.click -= onTableButtonClicked;
			StartCoroutine(onTableButtonClickedCR());			
		}
	}

	public IEnumerator onTableButtonClickedCR()
	{
		yield return StartCoroutine(App.instance.showFanChallengeLeagueTablesMenu());
	}
	
	private void onMerchButtonClicked()
	{
		if(!tweening && !dontMove)
		{
			StartCoroutine(onMerchButtonClickedCR());
		}
	}

	private IEnumerator onMerchButtonClickedCR()
	{
		yield return StartCoroutine(App.instance.showMerchandiseMenu());
	}

	/// <summary>
	/// Destroys the item shown in the merch box, whether it came from fillMerchandiseBox or from
	/// the popup.
	/// </summary>
	public void OnDestroy()
	{
      	if(newMerchItem != null)
		{
			GameObject.Destroy(newMerchItem.gameObject);
		}
	}

	/// <summary>
	/// Adds the table handler on every enable; init removes one copy before adding its own so only
	/// one subscription remains after init.
	/// </summary>
	public void OnEnable()
	{
		tableButton.click += onTableButtonClicked;
	}

	private void onRankButtonClick()
	{
		if(!tweening && !dontMove)
		{
			StartCoroutine(onRankButtonClickedCR());
		}
	}

	public IEnumerator onRankButtonClickedCR()
	{
		yield return StartCoroutine(App.instance.showFanChallengeFanRankMenu());
	}
}
