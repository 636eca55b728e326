/*
 * Keeps the player's stats, the current slot contents and three saved weapon loadouts in one
 * persistent object, and drives a loadout screen of six slot images and buttons. Start loads the
 * saved file, decides which instance survives scene changes, fills the current slots from loadout
 * 1 or a default set, and then records them back into the active loadout. Choosing an item goes
 * through equipweapon, which stores it in eqwep and enables only the buttons of slots that accept
 * it. weaponloadout then writes eqwep into one slot, sets that item's flag and the slot image, and
 * copies all slots into the active loadout. loadout1, loadout2 and loadout3 switch the active
 * loadout and redraw the slots from it, and Save and Load move stats and loadout names to and from
 * a JSON file.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.IO;

public class GameControl : MonoBehaviour {

/// <summary>
/// Holds the instance that is kept, set in Start. Only one object holding this script survives
/// scene loads, except that a new one on Title_Screen replaces it.
/// </summary>
public static GameControl control;
/// <summary>
/// Save writes these stats, the name, the scores and the colour, and Load restores them.
/// </summary>
public float Speed = 100f;
public float Stamina = 100f;
public float Shield = 30f;
public float Health = 100.0f;
public string color = "colorblue";
public bool Taiyomap = true;
public bool freeforall = true;
/// <summary>
/// Marks which loadout is active. loadout1, loadout2 and loadout3 leave exactly one of the three
/// flags true, and weaponloadout copies the current slots into each loadout whose flag is true.
/// </summary>
public bool weaponloadout1 = true;

/// <summary>
/// There is one flag per item, true while some slot holds that item. Flags belong to items, not
/// slots, so an item held in two slots shares one flag, and clearing either slot clears it.
/// </summary>
public bool Ninjato;
public bool Rifle;
public bool Railgun;
public bool smg;
public bool silencedpistol;
public bool needler;
public bool shotgun;
public bool telenade;
public bool nade;
public bool smokenade;
public bool pushnade;
public bool shield;
public bool grapplehook;
public bool booster;
public bool boostpad;
public bool gravmulti;
public bool pulseclear;
public bool rotateshield;
/// <summary>
/// Holds the item name picked by equipweapon. weaponloadout reads it, so equipweapon must run
/// before a slot is filled.
/// </summary>
public string eqwep;

public bool NVMap;

/// <summary>
/// Names of the items now in each slot. Weapon1 takes any of the seven guns and blades, Weapon2
/// only smg, silencedpistol or needler, Weapon3 to Weapon5 shields and grenades, and Gadget
/// grapple, booster or boostpad. clearwep sets them all to null.
/// </summary>
public string Weapon1;
public string Weapon2;
public string Weapon3;
public string Weapon4;
public string Weapon5;
public string Gadget;
public bool weaponloadout2;
public bool weaponloadout3;

/// <summary>
/// The three saved loadouts, which Save writes to the file. Each one mirrors Weapon1 to Weapon5 and
/// Gadget.
/// </summary>
public string L1Weapon1;
public string L1Weapon2;
public string L1Weapon3;
public string L1Weapon4;
public string L1Weapon5;
public string L1Gadget;

public string L2Weapon1;
public string L2Weapon2;
public string L2Weapon3;
public string L2Weapon4;
public string L2Weapon5;
public string L2Gadget;

public string L3Weapon1;
public string L3Weapon2;
public string L3Weapon3;
public string L3Weapon4;
public string L3Weapon5;
public string L3Gadget;
 
/// <summary>
/// Slot images, numbered differently from the names: Weapon3UI shows Gadget and Weapon6UI shows
/// Weapon3, while the others match.
/// </summary>
public Image Weapon1UI;
public Image Weapon2UI;
public Image Weapon3UI;
public Image Weapon4UI;
public Image Weapon5UI;
public Image Weapon6UI;

/// <summary>
/// Slot buttons, numbered like the images, so Weapon3press is the gadget slot and Weapon6press is
/// the Weapon3 slot. equipweapon enables them, and weaponloadout disables them all again.
/// </summary>
public Button Weapon1press;
public Button Weapon2press;
public Button Weapon3press;
public Button Weapon4press;
public Button Weapon5press;
public Button Weapon6press;

/// <summary>
/// One sprite per item; black marks an empty slot.
/// </summary>
public Sprite NinjatoUI;
public Sprite RifleUI;
public Sprite RailgunUI;
public Sprite smgUI;
public Sprite silencedpistolUI;
public Sprite needlerUI;
public Sprite shotgunUI;
public Sprite telenadeUI;
public Sprite nadeUI;
public Sprite smokenadeUI;
public Sprite pushnadeUI;
public Sprite shieldUI;
public Sprite grapplehookUI;
public Sprite boosterUI;
public Sprite boostpadUI;
public Sprite gravmultiUI;
public Sprite pulseclearUI;
public Sprite rotateshieldUI;
public Sprite black;


/// <summary>
/// Images remembered per loadout, indexed like Weapon1UI to Weapon6UI. They are not in the saved
/// file. Start resets them all to black and refills only the active loadout's set, from whatever
/// the images show at that moment.
/// </summary>
public Sprite L1Weapon1UI;
public Sprite L1Weapon2UI;
public Sprite L1Weapon3UI;
public Sprite L1Weapon4UI;
public Sprite L1Weapon5UI;
public Sprite L1Weapon6UI;
public Sprite L2Weapon1UI;
public Sprite L2Weapon2UI;
public Sprite L2Weapon3UI;
public Sprite L2Weapon4UI;
public Sprite L2Weapon5UI;
public Sprite L2Weapon6UI;
public Sprite L3Weapon1UI;
public Sprite L3Weapon2UI;
public Sprite L3Weapon3UI;
public Sprite L3Weapon4UI;
public Sprite L3Weapon5UI;
public Sprite L3Weapon6UI;
        


public string Name;
public int score;
public int bestscore; 
/// <summary>
/// Start fills this text with score, when it is assigned.
/// </summary>
public Text points;

/// <summary>
/// The active scene at Start, used only to test for Title_Screen.
/// </summary>
private Scene m_Scene;

	/// <summary>
	/// Load runs before the singleton check, so every instance reads the file first, even one about
	/// to be destroyed.
	/// </summary>
	void  Start (){

        Load();

		if(points != null)
		{
			points.text = score.ToString();
		}
		
		        

        m_Scene = SceneManager.GetActiveScene();
		// The first instance keeps itself across loads. A later instance on Title_Screen destroys
		// the kept one and takes its place; in any other scene the newcomer removes itself.
		if(control == null)
		{
			DontDestroyOnLoad(gameObject);
			control = this;
		}
		else if (m_Scene.name == "Title_Screen" && control != this)
		{
			Destroy(control.gameObject);
			DontDestroyOnLoad(gameObject);
			control = this;
		}
		else
		{
            // Destroy takes effect at the end of the frame, so the rest of Start still runs on
            // this instance.
            Destroy(gameObject);
		}

         // Clears every remembered loadout image; weaponloadout(0) below refills only the active
         // one.
         L1Weapon1UI = black;
         L1Weapon2UI = black;
         L1Weapon3UI = black;
         L1Weapon4UI = black;
         L1Weapon5UI = black;
         L1Weapon6UI = black;
         L2Weapon1UI = black;
         L2Weapon2UI = black;
         L2Weapon3UI = black;
         L2Weapon4UI = black;
         L2Weapon5UI = black;
         L2Weapon6UI = black;
         L3Weapon1UI = black;
         L3Weapon2UI = black;
         L3Weapon3UI = black;
         L3Weapon4UI = black;
         L3Weapon5UI = black;
         L3Weapon6UI = black;

         // If loadout 1 has a first slot name, loadout 1 is copied into the current slots;
         // otherwise a default set is used. A null L1Weapon1 is not equal to string.Empty, so it
         // also takes the first branch.
         if(L1Weapon1 != string.Empty)
         {
         Weapon1 = L1Weapon1;
         Weapon2 = L1Weapon2;
         Weapon3 = L1Weapon3;
         Weapon4 = L1Weapon4;
         Weapon5 = L1Weapon5;
         Gadget = L1Gadget;
         }
         else
         {
         // Each default is a name that weaponloadout and equipweapon recognise.
         Weapon1 = "rifle";
         Weapon2 = "smg";
         Weapon3 = "shield";
         Weapon4 = "telenade";
         Weapon5 = "nade";
         Gadget = "grapple";
         }
    
         // Set 0 matches no slot, so this call only disables the six buttons and copies the
         // current names into the active loadout, plus the images if Weapon1UI is assigned.
         // Example: with weaponloadout1 true and L1Weapon1 empty, L1Weapon1 becomes rifle and
         // L1Gadget becomes grapple.
         weaponloadout(0);
		}


	/// <summary>
	/// Clears the current slots, flags and images, marks loadout 1 active, and redraws from it;
	/// clearwep and setloadout both need all six images assigned. loadout2 and loadout3 differ only
	/// in the flag they set.
	/// </summary>
	public void loadout1()
	{
         clearwep();
         weaponloadout1 = true;
         weaponloadout2 = false;
         weaponloadout3 = false;
         setloadout();
	}
	public void loadout2()
	{
         clearwep();
         weaponloadout1 = false;
         weaponloadout2 = true;
         weaponloadout3 = false;
         setloadout();
	}
	public void loadout3()
	{
         clearwep();
         weaponloadout1 = false;
         weaponloadout2 = false;
         weaponloadout3 = true;
         setloadout();
	}

	/// <summary>
	/// Puts eqwep into the slot given by set: 1 to 5 for Weapon1 to Weapon5, 6 for Gadget. Then it
	/// saves all current slots into the active loadout. Each branch first clears the flags its slot
	/// can take and stores the name. If the name is in the branch's list, it also sets that item's
	/// flag and the slot image. A name outside the list is still stored, but no flag is set and the
	/// image keeps its old sprite.
	/// </summary>
	public void weaponloadout(int set)
	{
		if(set == 1)
		{
		 // Example: eqwep needler with set 1 clears slot 1's seven flags, sets Weapon1 to needler,
		 // sets needler true and shows needlerUI on Weapon1UI. The clear also drops an smg,
		 // silencedpistol or needler flag that stood for Weapon2.
		 clearwep1();
         Weapon1 = eqwep;
		 if(eqwep == "ninjato")
	        {
	        Ninjato = true;
	        Weapon1UI.sprite = NinjatoUI;
	        }
	     if(eqwep == "rifle")
	        {
	        Rifle = true;
	        Weapon1UI.sprite = RifleUI;
	        }
	     if(eqwep == "railgun")
	        {
	        Railgun = true;
	        Weapon1UI.sprite = RailgunUI;
	        }
	     if(eqwep == "shotgun")
	        {
	        shotgun = true;
	        Weapon1UI.sprite = shotgunUI;
	        }
	     if(eqwep == "smg")
	        {
	        smg = true;
	        Weapon1UI.sprite = smgUI;
	        }
	     if(eqwep == "silencedpistol")
	        {
	        silencedpistol = true;
	        Weapon1UI.sprite = silencedpistolUI;
	        }
	     if(eqwep == "needler")
	        {
	        needler = true;
	        Weapon1UI.sprite = needlerUI;
	        }
		}
			
		
	    if(set == 2)
		{
		// Slot 2 takes only smg, silencedpistol and needler, the same three items for which
		// equipweapon enables Weapon2press.
		clearwep2();
		Weapon2 = eqwep;
		if(eqwep == "smg")
	        {
	        smg = true;
	        Weapon2UI.sprite = smgUI;
	        }
	    if(eqwep == "silencedpistol")
	        {
	        silencedpistol = true;
	        Weapon2UI.sprite = silencedpistolUI;
	        }
	    if(eqwep == "needler")
	        {
	        needler = true;
	        Weapon2UI.sprite = needlerUI;
	        }
	    }

	    if(set == 3)
	    {
        // Weapon3 is drawn on Weapon6UI. clearwep6 clears the same eight flags as clearwep4 and
        // clearwep5, so an item held in slot 4 or 5 loses its flag too.
        clearwep6();
        Weapon3 = eqwep;
       	if(eqwep == "shield")
	        {
	        shield = true;
	        Weapon6UI.sprite = shieldUI;
	        }
	    if(eqwep == "gravmulti")
	        {
	        gravmulti = true;
	        Weapon6UI.sprite = gravmultiUI;
	        }
	    if(eqwep == "pulseclear")
	        {
	        pulseclear = true;
	        Weapon6UI.sprite = pulseclearUI;
	        }
	    if(eqwep == "rotateshield")
	        {
	        rotateshield = true;
	        Weapon6UI.sprite = rotateshieldUI;
	        }
	    if(eqwep == "telenade")
	        {
	        telenade = true;
	        Weapon6UI.sprite = telenadeUI;
	        }
	    if(eqwep == "nade")
	        {
	        nade = true;
	        Weapon6UI.sprite = nadeUI;
	        }
	    if(eqwep == "smokenade")
	        {
	        smokenade = true;
	        Weapon6UI.sprite = smokenadeUI;
	        }
	    if(eqwep == "pushnade")
	        {
	        pushnade = true;
	        Weapon6UI.sprite = pushnadeUI;
	        }
	    }

	    
	    if(set == 4) 
	    {
        // Same item list as set 3, drawn on Weapon4UI.
        clearwep4();
        Weapon4 = eqwep;
       	if(eqwep == "shield")
	        {
	        shield = true;
	        Weapon4UI.sprite = shieldUI;
	        }
	    if(eqwep == "gravmulti")
	        {
	        gravmulti = true;
	        Weapon4UI.sprite = gravmultiUI;
	        }
	    if(eqwep == "pulseclear")
	        {
	        pulseclear = true;
	        Weapon4UI.sprite = pulseclearUI;
	        }
	    if(eqwep == "rotateshield")
	        {
	        rotateshield = true;
	        Weapon4UI.sprite = rotateshieldUI;
	        }
	    if(eqwep == "telenade")
	        {
	        telenade = true;
	        Weapon4UI.sprite = telenadeUI;
	        }
	    if(eqwep == "nade")
	        {
	        nade = true;
	        Weapon4UI.sprite = nadeUI;
	        }
	    if(eqwep == "smokenade")
	        {
	        smokenade = true;
	        Weapon4UI.sprite = smokenadeUI;
	        }
	    if(eqwep == "pushnade")
	        {
	        pushnade = true;
	        Weapon4UI.sprite = pushnadeUI;
	        }
	    }

	    if(set == 5)
	    {
	    // Same item list again, drawn on Weapon5UI.
	    clearwep5();
        Weapon5 = eqwep;
       	if(eqwep == "shield")
	        {
	        shield = true;
	        Weapon5UI.sprite = shieldUI;
	        }
	    if(eqwep == "gravmulti")
	        {
	        gravmulti = true;
	        Weapon5UI.sprite = gravmultiUI;
	        }
	    if(eqwep == "pulseclear")
	        {
	        pulseclear = true;
	        Weapon5UI.sprite = pulseclearUI;
	        }
	    if(eqwep == "rotateshield")
	        {
	        rotateshield = true;
	        Weapon5UI.sprite = rotateshieldUI;
	        }
	    if(eqwep == "telenade")
	        {
	        telenade = true;
	        Weapon5UI.sprite = telenadeUI;
	        }
	    if(eqwep == "nade")
	        {
	        nade = true;
	        Weapon5UI.sprite = nadeUI;
	        }
	    if(eqwep == "smokenade")
	        {
	        smokenade = true;
	        Weapon5UI.sprite = smokenadeUI;
	        }
	    if(eqwep == "pushnade")
	        {
	        pushnade = true;
	        Weapon5UI.sprite = pushnadeUI;
	        }
	    }

	    if(set == 6)
	    {
	    // Gadget is drawn on Weapon3UI, and clearwep3 clears its flags; the name grapple sets
	    // grapplehook.
	    clearwep3();
        Gadget = eqwep;
        if(eqwep == "grapple")
	        {
	        grapplehook = true;
	        Weapon3UI.sprite = grapplehookUI;
	        }
	    if(eqwep == "booster")
	        {
	        booster = true;
	        Weapon3UI.sprite = boosterUI;
	        }
	    if(eqwep == "boostpad")
	        {
	        boostpad = true;
	        Weapon3UI.sprite = boostpadUI;
	        }
	    }

	    // Only Weapon1press is checked before all six buttons are used. Because every button ends
	    // up disabled, another equipweapon call is needed before the next slot choice.
	    if(Weapon1press != null)
	    {
	    Weapon1press.interactable = false;
	    Weapon2press.interactable = false;
	    Weapon3press.interactable = false;
	    Weapon4press.interactable = false;
	    Weapon5press.interactable = false;
	    Weapon6press.interactable = false;
	    }

	    // Copies the slots into every loadout whose flag is true, normally one. Sprites are copied
	    // only when Weapon1UI is assigned; otherwise the names are saved but the remembered images
	    // are not.
	    if(weaponloadout1)
	    {
	    L1Weapon1 = Weapon1;
	    L1Weapon2 = Weapon2;
	    L1Weapon3 = Weapon3;
	    L1Weapon4 = Weapon4;
	    L1Weapon5 = Weapon5;
	    L1Gadget = Gadget;
	    if(Weapon1UI != null)
	        {
	        L1Weapon1UI = Weapon1UI.sprite;
	        L1Weapon2UI = Weapon2UI.sprite;
	        L1Weapon3UI = Weapon3UI.sprite;
	        L1Weapon4UI = Weapon4UI.sprite;
	        L1Weapon5UI = Weapon5UI.sprite;
	        L1Weapon6UI = Weapon6UI.sprite;
	        }
	    }
	    if(weaponloadout2)
	    {
	    L2Weapon1 = Weapon1;
	    L2Weapon2 = Weapon2;
	    L2Weapon3 = Weapon3;
	    L2Weapon4 = Weapon4;
	    L2Weapon5 = Weapon5;
	    L2Gadget = Gadget;
	    if(Weapon1UI != null)
	        {
	        L2Weapon1UI = Weapon1UI.sprite;
	        L2Weapon2UI = Weapon2UI.sprite;
	        L2Weapon3UI = Weapon3UI.sprite;
	        L2Weapon4UI = Weapon4UI.sprite;
	        L2Weapon5UI = Weapon5UI.sprite;
	        L2Weapon6UI = Weapon6UI.sprite;
	        }
	    }
	    if(weaponloadout3)
	    {
	    L3Weapon1 = Weapon1;
	    L3Weapon2 = Weapon2;
	    L3Weapon3 = Weapon3;
	    L3Weapon4 = Weapon4;
	    L3Weapon5 = Weapon5;
	    L3Gadget = Gadget;
	    if(Weapon1UI != null)
	        {
	        L3Weapon1UI = Weapon1UI.sprite;
	        L3Weapon2UI = Weapon2UI.sprite;
	        L3Weapon3UI = Weapon3UI.sprite;
	        L3Weapon4UI = Weapon4UI.sprite;
	        L3Weapon5UI = Weapon5UI.sprite;
	        L3Weapon6UI = Weapon6UI.sprite;
	        }
	    }

	}

	/// <summary>
	/// Copies the active loadout's names into the current slots and its remembered sprites into the
	/// six images; with no flag true, nothing changes. Flags are not set here, so after loadout1..3
	/// has cleared them, every item flag stays false until weaponloadout fills a slot.
	/// </summary>
	public void setloadout()
	{
		if(weaponloadout1)
		{
         Weapon1 = L1Weapon1;
         Weapon2 = L1Weapon2;
         Weapon3 = L1Weapon3;
         Weapon4 = L1Weapon4;
         Weapon5 = L1Weapon5;
         Gadget = L1Gadget;
         Weapon1UI.sprite = L1Weapon1UI;
         Weapon2UI.sprite = L1Weapon2UI;
         Weapon3UI.sprite = L1Weapon3UI;
         Weapon4UI.sprite = L1Weapon4UI;
         Weapon5UI.sprite = L1Weapon5UI;
         Weapon6UI.sprite = L1Weapon6UI;
		}
		if(weaponloadout2)
		{
         Weapon1 = L2Weapon1;
         Weapon2 = L2Weapon2;
         Weapon3 = L2Weapon3;
         Weapon4 = L2Weapon4;
         Weapon5 = L2Weapon5;
         Gadget = L2Gadget;
         Weapon1UI.sprite = L2Weapon1UI;
         Weapon2UI.sprite = L2Weapon2UI;
         Weapon3UI.sprite = L2Weapon3UI;
         Weapon4UI.sprite = L2Weapon4UI;
         Weapon5UI.sprite = L2Weapon5UI;
         Weapon6UI.sprite = L2Weapon6UI;
		}
		if(weaponloadout3)
		{
         Weapon1 = L3Weapon1;
         Weapon2 = L3Weapon2;
         Weapon3 = L3Weapon3;
         Weapon4 = L3Weapon4;
         Weapon5 = L3Weapon5;
         Gadget = L3Gadget;
         Weapon1UI.sprite = L3Weapon1UI;
         Weapon2UI.sprite = L3Weapon2UI;
         Weapon3UI.sprite = L3Weapon3UI;
         Weapon4UI.sprite = L3Weapon4UI;
         Weapon5UI.sprite = L3Weapon5UI;
         Weapon6UI.sprite = L3Weapon6UI;
		}
	}

	
    /// <summary>
    /// Remembers the item in eqwep and enables only the buttons of slots that accept it. ninjato,
    /// rifle, railgun and shotgun enable Weapon1press; smg, silencedpistol and needler enable
    /// Weapon1press and Weapon2press. Shields and grenades enable the Weapon4, Weapon5 and Weapon6
    /// buttons, and movement items enable Weapon3press. An unknown name leaves every button
    /// disabled, and all six buttons must be assigned.
    /// </summary>
    public void equipweapon(string itemname)
   {
   eqwep = itemname;

   Weapon1press.interactable = false;
   Weapon2press.interactable = false;
   Weapon3press.interactable = false;
   Weapon4press.interactable = false;
   Weapon5press.interactable = false;
   Weapon6press.interactable = false;

    if(eqwep == "ninjato")
        {
        Weapon1press.interactable = true;
        }
     if(eqwep == "rifle")
        {
        Weapon1press.interactable = true;
        }
     if(eqwep == "railgun")
        {
        Weapon1press.interactable = true;
        }
     if(eqwep == "shotgun")
        {
        Weapon1press.interactable = true;
        }
     if(eqwep == "smg")
        {
        Weapon1press.interactable = true;
        Weapon2press.interactable = true;
        }
     if(eqwep == "silencedpistol")
        {
        Weapon1press.interactable = true;
        Weapon2press.interactable = true;
        }
     if(eqwep == "needler")
        {
        Weapon1press.interactable = true;
        Weapon2press.interactable = true;
        }
     // Weapon6press stands for Weapon3, which is drawn on Weapon6UI, so these three buttons cover
     // slots 3, 4 and 5.
     if(eqwep == "shield")
        {
        Weapon6press.interactable = true;
        Weapon4press.interactable = true;
        Weapon5press.interactable = true;
        }
    if(eqwep == "gravmulti")
        {
        Weapon6press.interactable = true;
        Weapon4press.interactable = true;
        Weapon5press.interactable = true;
        }
    if(eqwep == "pulseclear")
        {
        Weapon6press.interactable = true;
        Weapon4press.interactable = true;
        Weapon5press.interactable = true;
        }
    if(eqwep == "rotateshield")
        {
        Weapon6press.interactable = true;
        Weapon4press.interactable = true;
        Weapon5press.interactable = true;
        }
    if(eqwep == "telenade")
        {
        Weapon6press.interactable = true;
        Weapon4press.interactable = true;
        Weapon5press.interactable = true;
        }
    if(eqwep == "nade")
        {
        Weapon6press.interactable = true;
        Weapon4press.interactable = true;
        Weapon5press.interactable = true;
        }
    if(eqwep == "smokenade")
        {
        Weapon6press.interactable = true;
        Weapon4press.interactable = true;
        Weapon5press.interactable = true;
        }
    if(eqwep == "pushnade")
        {
        Weapon6press.interactable = true;
        Weapon4press.interactable = true;
        Weapon5press.interactable = true;
        }
    // Weapon3press is the gadget slot, matching Weapon3UI.
    if(eqwep == "grapple")
        {
        Weapon3press.interactable = true;
        }
    if(eqwep == "booster")
        {
        Weapon3press.interactable = true;
        }
    if(eqwep == "boostpad")
        {
        Weapon3press.interactable = true;
        }
   
   }

	/// <summary>
	/// Empties every slot: all six images go black, all names null and all item flags false.
	/// Loadout fields are untouched, so setloadout can refill the slots from them.
	/// </summary>
	public void clearwep()
	{    
	Weapon1UI.sprite = black;
	Weapon2UI.sprite = black;
	Weapon3UI.sprite = black;
	Weapon4UI.sprite = black;
	Weapon5UI.sprite = black;
	Weapon6UI.sprite = black;
    Weapon1 = null;
    Weapon2 = null;
    Weapon3 = null;
    Weapon4 = null;
    Weapon5 = null;
    Gadget =  null;
    Ninjato = false;
    Rifle = false;
    Railgun = false;
    smg = false;
    silencedpistol = false;
    needler = false;
    shotgun = false;
    telenade = false;
    nade = false;
    smokenade = false;
    pushnade = false;
    shield = false;
    grapplehook = false;
    booster = false;
    boostpad = false;
    gravmulti = false;
    pulseclear = false;
    rotateshield = false;
	}

	/// <summary>
	/// The per-slot clear methods reset the flags of every item that the slot takes; the three
	/// grenade and shield slots take the same items, so clearwep5 and clearwep6 are clearwep4. Each
	/// is numbered like the slot's image and button, so weaponloadout calls clearwep6 for slot 3 and
	/// clearwep3 for the gadget, before it sets the new flag.
	/// </summary>
	public void clearwep1()
	{
    Ninjato = false;
    Rifle = false;
    shotgun = false;
    Railgun = false;
    smg = false;
    silencedpistol = false;
    needler = false;

    }
	
	public void clearwep2()
	{
	smg = false;
    silencedpistol = false;
    needler = false;
	}

	public void clearwep3()
	{
	grapplehook = false;
    booster = false;
    boostpad = false;
	}

	public void clearwep4()
	{
	shield = false;
    gravmulti = false;
    pulseclear = false;
    rotateshield = false;
    telenade = false;
    nade = false;
    smokenade = false;
    pushnade = false;
	}


	public void clearwep5()
	{
	clearwep4();
	}

	public void clearwep6()
	{
	clearwep4();
	}

	/// <summary>
	/// Writes stats and all three loadouts as JSON to PlayerInfo.dat in the persistent data folder,
	/// replacing any earlier file. The weapon flags are not set here, so the file holds PlayerData's
	/// own values for those.
	/// </summary>
	public void Save()
	{
		PlayerData data = new PlayerData();

		data.Name = Name;
		data.score = score;
		data.bestscore = bestscore;
		data.Speed = Speed;
		data.Stamina = Stamina;
		data.Shield = Shield;
		data.Health = Health;
		data.color = color;
		data.L1Weapon1 = L1Weapon1;
		data.L1Weapon2 = L1Weapon2;
		data.L1Weapon3 = L1Weapon3;
		data.L1Weapon4 = L1Weapon4;
		data.L1Weapon5 = L1Weapon5;
		data.L1Gadget = L1Gadget;
		data.L2Weapon1 = L2Weapon1;
		data.L2Weapon2 = L2Weapon2;
		data.L2Weapon3 = L2Weapon3;
		data.L2Weapon4 = L2Weapon4;
		data.L2Weapon5 = L2Weapon5;
		data.L2Gadget = L2Gadget;
		data.L3Weapon1 = L3Weapon1;
		data.L3Weapon2 = L3Weapon2;
		data.L3Weapon3 = L3Weapon3;
		data.L3Weapon4 = L3Weapon4;
		data.L3Weapon5 = L3Weapon5;
		data.L3Gadget = L3Gadget;


		// File.WriteAllText overwrites the file. The active-loadout flags and the remembered
		// loadout images are not part of PlayerData, so they are not kept.
		File.WriteAllText(Application.persistentDataPath 
			+ Path.DirectorySeparatorChar + "PlayerInfo.dat", JsonUtility.ToJson(data));
		
	}

	/// <summary>
	/// With no file, the fields keep their current values.
	/// </summary>
	public void Load()
	{
		if(File.Exists(Application.persistentDataPath 
			+ Path.DirectorySeparatorChar + "PlayerInfo.dat"))
		{
			PlayerData data = null;
			// Malformed JSON makes JsonUtility throw ArgumentException. It is caught, data stays
			// null, and the method returns with no field changed.
			try
			{
				data = JsonUtility.FromJson<PlayerData>(File.ReadAllText(Application.persistentDataPath 
				+ Path.DirectorySeparatorChar + "PlayerInfo.dat"));
			}
			catch (System.ArgumentException)
			{
			}
			if(data == null)
			{
				return;
			}

			// Only stats and loadout names are restored. When Load is called from Start, the
			// current slots are filled from loadout 1 afterwards.
			Name = data.Name;
			score = data.score;
			bestscore = data.bestscore;
			Speed = data.Speed;
			Stamina = data.Stamina;
			Shield = data.Shield;
			Health = data.Health;
			color = data.color;
			L1Weapon1 = data.L1Weapon1;
			L1Weapon2 = data.L1Weapon2;
			L1Weapon3 = data.L1Weapon3;
			L1Weapon4 = data.L1Weapon4;
			L1Weapon5 = data.L1Weapon5;
			L1Gadget = data.L1Gadget;
			L2Weapon1 = data.L2Weapon1;
			L2Weapon2 = data.L2Weapon2;
			L2Weapon3 = data.L2Weapon3;
			L2Weapon4 = data.L2Weapon4;
			L2Weapon5 = data.L2Weapon5;
			L2Gadget = data.L2Gadget;
			L3Weapon1 = data.L3Weapon1;
			L3Weapon2 = data.L3Weapon2;
			L3Weapon3 = data.L3Weapon3;
			L3Weapon4 = data.L3Weapon4;
			L3Weapon5 = data.L3Weapon5;
			L3Gadget = data.L3Gadget;
		}
	}

}

/// <summary>
/// Defines the shape of the save file; JsonUtility maps its public fields by name to JSON keys.
/// Shield starts at 100 here against 30 on GameControl, but Save always copies GameControl's value
/// over it.
/// </summary>
[System.Serializable]
class PlayerData
{

	public string Name = "PlayerOne";
	public int score;
	public int bestscore;
	public float Speed = 100f;
	public float Stamina = 100f;
	public float Shield = 100f;
	public float Health = 100f;
	public string color = "colorblue";
	public bool Rifle;
    public bool Railgun;
    public bool smg;
    public bool silencedpistol;
    public bool shotgun;
    public bool telenade;
    public bool nade;
    public bool smokenade;
    public bool shield;
    public bool grapplehook;
    public bool booster;
    public bool gravmulti;
    public bool pulseclear;
    public bool rotateshield;

    public string L1Weapon1;
    public string L1Weapon2;
    public string L1Weapon3;
    public string L1Weapon4;
    public string L1Weapon5;
    public string L1Gadget;

    public string L2Weapon1;
    public string L2Weapon2;
    public string L2Weapon3;
    public string L2Weapon4;
    public string L2Weapon5;
    public string L2Gadget;

    public string L3Weapon1;
    public string L3Weapon2;
    public string L3Weapon3;
    public string L3Weapon4;
    public string L3Weapon5;
    public string L3Gadget;
}
