/*
 * Builds and draws the in-game pause menu with Unity's immediate-mode GUI. pause() saves the
 * current time scale and freezes time unless loading. It sets the static isShowingMenu flag and
 * builds a fresh Menu and a yes/no confirmation Message, with buttons chosen by
 * ControlGame.periodGame. OnGUI draws either the loading menu or the menu items, and then always
 * lets the message draw itself. start() restores the saved time scale, deactivates this object and
 * clears the flag. The resume, help, confirmed back and rematch paths all go through it.
 */
using UnityEngine;

public class MenuGame: MonoBehaviour{

	public GameObject help;

	private Menu menu = null;
	private LoadingMenu loading = null;
	/// <summary>
	/// Kept as a field so configureButtonsSound can restyle this same button after every sound
	/// toggle.
	/// </summary>
	private ItemMenu buttonSound;
	/// <summary>
	/// Written by pause and read back by start, so start restores whatever scale was current when
	/// the menu opened.
	/// </summary>
	private float timeScaleBuffer = 0;
	private Message message = null;
	public Listener listenerSound;
	/// <summary>
	/// While true, pause leaves time running and OnGUI draws the loading menu in place of the
	/// buttons.
	/// </summary>
	public bool isLoading = false;
	private Scoring scoring;

	/// <summary>
	/// Static, so one value is shared by every instance and can be read without a reference to this
	/// component.
	/// </summary>
	public static bool isShowingMenu = false;

	void Start(){
		// The static event holds a delegate to this instance, which is why it is removed again
		// before each scene load.
		ItemMenu.playSound += OnPlaySound;
	}
	
	public void pause() {
		// Saving before zeroing keeps the exact scale: a game running at 0.5 comes back at 0.5 on
		// resume, not at 1.
		timeScaleBuffer = Time.timeScale;
		if(!isLoading)
			Time.timeScale = 0;
		setIsShowingMenu(true);
		// A new Menu on each pause, so items from an earlier pause are not stacked onto this one.
		menu = new Menu(0, "menuGame", null);
		menu.clearItems ();
		message = new Message ();
		Message.TypeButton[] typeButtons = {Message.TypeButton.tb_Yes, Message.TypeButton.tb_No};
		message.ConfigureMessage ("Back to menu?", typeButtons);
		// A fresh Message is wired on each pause; the handler receives which of the two buttons
		// was pressed.
		message.click += OnClickReturnMessage;
		configureElements ();
	}

	public void start(){
		// Deactivating the object stops OnGUI, so the menu disappears along with restoring time.
		Time.timeScale = timeScaleBuffer;
		this.gameObject.SetActive(false);
		setIsShowingMenu(false);
	}

	private void configureElements(){

		var rect = new Rect ();
		var itemMenu = new ItemMenu(ItemMenu.TypeComponent.cp_image_color, string.Empty);
		rect.width = Screen.width;
		rect.height = Screen.height;
		rect.x = 0;
		rect.y = 0;
		// Full-screen black backdrop at 0.9 alpha, added to the menu before any button.
		itemMenu.configureGUI(rect, (Texture2D)Resources.Load("GUI/game/Menu/bg_black"), new Color(0,0,0, 0.9f));
		menu.AddItem(itemMenu);

		// This single empty entry matches no branch in createLayout, so in any other period only
		// the backdrop and score are built.
		string[] buttons = {string.Empty};
		if(ControlGame.periodGame == ControlGame.PeriodGame.pg_play){
			buttons = new string[]{"resume", "sound", "help", "back"};
		}else if(ControlGame.periodGame == ControlGame.PeriodGame.pg_end){
			buttons = new string[]{"rematch", "back", "rating"};
		}
		createLayout (buttons);
	}

	private void createLayout(string[] aButtons){
		var layout = new MenuLayout ();
		layout.ClearAll ();
		var rect = new Rect ();
		// Buttons are square and sized from screen height: on a 1080-pixel-high screen each is 216
		// by 216.
		rect.width = Screen.height * 0.2f;
		rect.height = rect.width;
		var skin = MenuUtils.getSkin ();
		for (int i = 0; i < aButtons.Length; i++) {
			if(aButtons[i].Equals("resume")){
				var style = new GUIStyle();
				style.normal.background = (Texture2D)Resources.Load("GUI/game/Menu/buttons/menugame_resume");
				var item = new ItemMenu(ItemMenu.TypeComponent.cp_button_image, "resume");
				item.configureButtonImage(rect, "Resume", style, skin.GetStyle("LabelSubtitle"));
				item.click += OnClickResume;
				menu.AddItem(item);
				layout.Add(item);
			}else if(aButtons[i].Equals("sound")){
				buttonSound = new ItemMenu(ItemMenu.TypeComponent.cp_button_image, "sound");
				var style = new GUIStyle();
				// The empty style is a placeholder; configureButtonsSound then sets the texture
				// and label from the current Config.sound.
				buttonSound.configureButtonImage(rect, "Sound: OFF", style, MenuUtils.getSkin().GetStyle("LabelSubtitle"));
				configureButtonsSound();
				buttonSound.click += OnClickSound;
				menu.AddItem(buttonSound);
				layout.Add(buttonSound);
			}else if (aButtons[i].Equals("help")){
				var style = new GUIStyle();
				style.normal.background = (Texture2D)Resources.Load("GUI/game/Menu/buttons/menugame_Help");
				var item = new ItemMenu(ItemMenu.TypeComponent.cp_button_image, "help");
				item.configureButtonImage(rect, "Help", style, skin.GetStyle("LabelSubtitle"));
				item.click += OnClickHelp;
				menu.AddItem(item);
				layout.Add(item);
			}else if (aButtons[i].Equals("back")){
				var style = new GUIStyle();
				style.normal.background = (Texture2D)Resources.Load("GUI/game/Menu/buttons/menugame_back");
				var item = new ItemMenu(ItemMenu.TypeComponent.cp_button_image, "back");
				item.configureButtonImage(rect, "Back to menu", style, skin.GetStyle("LabelSubtitle"));
				item.click += OnClickBack;
				menu.AddItem(item);
				layout.Add(item);
			}else if (aButtons[i].Equals("rematch")){
				var style = new GUIStyle();
				style.normal.background = (Texture2D)Resources.Load("GUI/game/Menu/buttons/menugame_rematch");
				var item = new ItemMenu(ItemMenu.TypeComponent.cp_button_image, "rematch");
				item.configureButtonImage(rect, "Rematch", style, skin.GetStyle("LabelSubtitle"));
				item.click += OnClickRematch;
				menu.AddItem(item);
				layout.Add(item);
			}else if (aButtons[i].Equals("rating")){
				var style = new GUIStyle();
				style.normal.background = (Texture2D)Resources.Load("GUI/game/Menu/buttons/menugame_rating");
				var item = new ItemMenu(ItemMenu.TypeComponent.cp_button_image, "rating");
				item.configureButtonImage(rect, "Rating", style, skin.GetStyle("LabelSubtitle"));
				item.click += OnClickRating;
				menu.AddItem(item);
				layout.Add(item);
			}
		}

		// The buttons are spread across the full screen, first horizontally and then vertically.
		var screenRect = new Rect (0, 0, Screen.width, Screen.height);
		layout.Align (MenuLayout.TypeAlign.ta_horizontal, screenRect);
		layout.Align (MenuLayout.TypeAlign.ta_vertical, screenRect, false);

		//Score
		if(scoring != null)
			createScore (scoring.getSetsPlayerR (), scoring.getSetsPlayerL ());
	}

	void OnGUI()
	{
		if(isLoading)
			loading.OnDrawItems();
		else
			if(!message.isShowing())
				menu.OnDrawItems();

		message.Show ();
	}

	private void OnClickResume(string aEvent){
		start ();
	}

	private void configureButtonsSound(){
		GUIStyle style = new GUIStyle();
		// A value of 0 means off, and any other value means on.
		if(Config.sound == 0){
			style.normal.background = (Texture2D)Resources.Load("GUI/game/Menu/buttons/menugame_sound_off");
			buttonSound.configureButtonImage(buttonSound.getDimension(), "Sound: OFF", style, MenuUtils.getSkin().GetStyle("LabelSubtitle"));
		}else{
			style.normal.background = (Texture2D)Resources.Load("GUI/game/Menu/buttons/menugame_sound");
			buttonSound.configureButtonImage(buttonSound.getDimension(), "Sound: ON", style, MenuUtils.getSkin().GetStyle("LabelSubtitle"));
		}
	}

	private void OnClickSound(string aEvent){
		// Toggles the stored setting and the listener, then re-reads Config.sound so the button
		// always shows the stored state.
		Config.TurnOffOnSound(true);
		listenerSound.turnOffOnListener();
		configureButtonsSound();
	}

	private void OnClickBack(string aEvent){
		// Back does not leave by itself; it raises the confirmation, which is answered in
		// OnClickReturnMessage.
		this.message.setShowing(true);
	}

	private void OnClickHelp(string aEvent){
		// Closes the pause menu and restores time first, then shows the help object.
		this.start();
		this.help.active = true;
	}

	private void OnPlaySound() {
		if(audio != null)
			audio.Play();
	}
	
	private void OnPlaySoundChangePage(int aEvent) {
		audio.Play();
	}

	private void OnClickReturnMessage(Message.TypeButton aReturn) {
		if(aReturn == Message.TypeButton.tb_Yes){
			// Unsubscribed before loading because the static event would otherwise keep pointing
			// at this destroyed component.
			ItemMenu.playSound -= OnPlaySound;
			// Time.timeScale persists across scene loads, so restoring it here keeps the Menu
			// scene from starting frozen.
			this.start ();
			Application.LoadLevel("Menu");
		}else
			this.message.setShowing(false);
	}

	public void setIsShowingMenu(bool aValue){
		isShowingMenu = aValue;
	}

	public void setIsShowMenuHelp(bool aValue){
	}

	public void setIsLoading(bool aValue){
		this.isLoading = aValue;
		if (aValue) {
			// Created lazily on the first true and reused by later calls; a false value keeps the
			// existing instance.
			if(this.loading == null){
				this.loading = new LoadingMenu(0, null, null);
			}		
		}
	}

	/// <summary>
	/// Builds a score strip over the top 15% of the screen with both flags, the set counts,
	/// "set"/"sets" labels and "vs", aligned within the middle of the strip. It also adds a
	/// difficulty label near the bottom-right corner.
	/// </summary>
	public void createScore(int aSetsPlayer, int aSetsOpponent){
		//Background
		var background = new ItemMenu(ItemMenu.TypeComponent.cp_image_color, string.Empty);
		//Rect
		var rect = new Rect();
		rect.width = Screen.width;
		rect.height = Screen.height * 0.15f;
		rect.x = 0;
		rect.y = 0;
		background.configureGUI(rect, (Texture2D)Resources.Load("GUI/game/Menu/bg_black"), new Color(0,0,0, 0.9f));
		//Bandeira player
		var flagR = Team.getFlag(Game.getPlayerTeam().Nome);
		var flagL = Team.getFlag(Game.getCpuTeam().Nome);
		// Flags are squares at 80% of the strip height: a 1080-high screen gives a 162-pixel strip
		// and 129.6-pixel flags.
		rect.width = rect.height * 0.8f;
		rect.height = rect.width;
		//Item player
		var itemFlagR = new ItemMenu(ItemMenu.TypeComponent.cp_image, string.Empty);
		itemFlagR.configureGUI(rect, string.Empty, flagR);
		menu.AddItem(itemFlagR);
		//Item opponent
		var itemFlagL = new ItemMenu(ItemMenu.TypeComponent.cp_image, string.Empty);
		itemFlagL.configureGUI(rect, string.Empty, flagL);
		menu.AddItem(itemFlagL);
		//Sets player
		var size = MenuUtils.calculateFont ("0", "LabelHeadAd");
		rect.width = size.x;
		rect.height = size.y;
		var lbSetsPlayer = new ItemMenu (ItemMenu.TypeComponent.cp_label, string.Empty);
		lbSetsPlayer.configureGUI (rect, aSetsPlayer.ToString (), MenuUtils.getSkin().GetStyle("LabelHeadAd"));
		menu.AddItem (lbSetsPlayer);
		//Sets opponent
		var lbSetsOpponent = new ItemMenu (ItemMenu.TypeComponent.cp_label, string.Empty);
		lbSetsOpponent.configureGUI (rect, aSetsOpponent.ToString (), MenuUtils.getSkin().GetStyle("LabelHeadAd"));
		menu.AddItem (lbSetsOpponent);
		//Vs
		size = MenuUtils.calculateFont ("xxVsxx", "LabelHeadAd");
		rect.width = size.x;
		rect.height = size.y;
		var lbVs = new ItemMenu (ItemMenu.TypeComponent.cp_label, string.Empty);
		lbVs.configureGUI (rect, "vs   ", MenuUtils.getSkin().GetStyle("LabelHeadAd"));
		menu.AddItem (lbVs);
		//Sets
		size = MenuUtils.calculateFont ("setsx", "LabelText");
		rect.width = size.x;
		rect.height = size.y;
		var lbSets = new ItemMenu (ItemMenu.TypeComponent.cp_label, string.Empty);
		// The plural is used only above 1, so both 0 and 1 show "set".
		if(aSetsPlayer > 1)
			lbSets.configureGUI (rect, "sets", MenuUtils.getSkin().GetStyle("LabelText"));
		else
			lbSets.configureGUI (rect, "set", MenuUtils.getSkin().GetStyle("LabelText"));
		menu.AddItem (lbSets);
		rect.width = size.x;
		rect.height = size.y;
		var lbSets1 = new ItemMenu (ItemMenu.TypeComponent.cp_label, string.Empty);
		if(aSetsOpponent > 1)
			lbSets1.configureGUI (rect, "sets", MenuUtils.getSkin().GetStyle("LabelText"));
		else
			lbSets1.configureGUI (rect, "set", MenuUtils.getSkin().GetStyle("LabelText"));
		menu.AddItem (lbSets1);
		//Layout
		var rectLayout = new Rect (background.getDimension().width * 0.3f, 0, background.getDimension().width * 0.4f, background.getDimension().height);
		var layout = new MenuLayout ();

		// The order of these Add calls sets the left-to-right order of the strip's items.
		layout.Add (itemFlagR);
		layout.Add (lbSetsPlayer);
		layout.Add (lbSets);
		layout.Add (lbVs);
		layout.Add (itemFlagL);
		layout.Add (lbSetsOpponent);
		layout.Add (lbSets1);

		layout.Align (MenuLayout.TypeAlign.ta_horizontal, rectLayout);
		layout.Align (MenuLayout.TypeAlign.ta_vertical, rectLayout.y + rectLayout.height * 0.5f, true);
		// After alignment, "vs" is moved down by 20% of its own height.
		lbVs.setDimension (lbVs.getDimension ().x, lbVs.getDimension ().y + lbVs.getDimension().height * 0.2f);
		size = MenuUtils.calculateFont (" Hard ", "LabelSubtitle");
		rect.width = size.x;
		rect.height = size.y;
		// The label is sized to fit " Hard " and inset by twice that size from the bottom-right
		// corner.
		rect.x = Screen.width - size.x * 2;
		rect.y = Screen.height - size.y * 2;
		var lbDification = new ItemMenu (ItemMenu.TypeComponent.cp_label, string.Empty);
		lbDification.configureGUI (rect, Game.getDifficulty(), MenuUtils.getSkin().GetStyle("LabelSubtitle"));
		menu.AddItem (lbDification);
	}

	public void setScoring(Scoring aValue){
		this.scoring = aValue;
	}

	public void OnClickRematch(string aEvent){
		// As when leaving to the menu, the reloaded scene must not call into this menu.
		ItemMenu.playSound -= OnPlaySound;
		start ();
		// Reloads the current scene by its index, which restarts the match.
		Application.LoadLevel(Application.loadedLevel);
	}

	public void OnClickRating(string aEvent){
		// Calls a Java method on the current Android activity; the using blocks dispose both Java
		// references afterward.
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			jo.Call("openUrlOlympics");
	}
}
