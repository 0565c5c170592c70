/*
 * Runs the item shop. Opening it collects the item tiles once, highlights the equipped item,
 * scrolls to it and sets the buy/select button. Tapping a tile raycasts through the tk2d camera,
 * focuses that tile and previews the item on HEAD and WEAPON. BuyItem then either equips an owned
 * item or spends gold and flips its owned flag. Ownership is stored as dash-separated
 * two-character entries, an item digit followed by '1' when owned. While the shop is open,
 * FixedUpdate lifts HEAD and lowers it once, and BackButton fades a black overlay in and out.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour {

	public static ShopManager instance;

	/// <summary>
	/// Tint for unfocused tiles; Focus (white) marks the selected one.
	/// </summary>
	private Color32 noFocus = new Color32(100,100,100,255);
	private Color32 Focus = new Color32(255,255,255,255);
	public tk2dCamera Cam;

	public GameObject Char;

	public GameObject bgShop;
	public GameObject Content;
	public GameObject iconGold;

	public tk2dSprite ButtonBuyGra;

	public tk2dSlicedSprite bgBackToMenu;
	private float yPosContent;

	public GameObject HEAD;
	public GameObject WEAPON;
	public GameObject listItem;

	public int idFocus;
	public List<GameObject> lstItemShop = new List<GameObject>();
	private int Price = 500;

	public tk2dTextMesh txtBuyItem;

	private float fColor;
	private bool isBlack;

	public bool isFlyUp = true;
	public AnimationCurve curveFly;
	private float yMin = -1;
	private float valueCountFly;
	private float startFly;
	private float endFly;
	private float oldstartFly;
	private float oldendFly;
	private float countTimeFly;
	private float timeFly;
	private float distanceFlyUp = 1;
	private float speedFly;
	private bool isShopClick;
	private bool isJumpOne;

	private int oldClick = -1;
	private bool clickSetRes;
	private bool isGetListItem;

	public void Awake()
	{
		if (instance == null) {
			instance = this;
		}
	}
	// Use this for initialization
	void Start () 
	{
		bgShop.SetActive (false);
		WearItem (GameManager.instance.getUsingItem ());
		bgBackToMenu.gameObject.SetActive (false);
		// The head rises 1.5 units above its rest height.
		oldstartFly = HEAD.transform.localPosition.y;
		oldendFly = HEAD.transform.localPosition.y + 1.5f;
		SetRes ();
		iconGold.SetActive (false);
	}

	void Update()
	{}


	void FixedUpdate ()
	{
		if (isShopClick) {
			updateMovePlayer ();
		}
	}

	/// <summary>
	/// After the rise completes, the head falls back to yMin; after the fall it stays put until
	/// SetRes starts a new rise.
	/// </summary>
	void updateMovePlayer()
	{
		if (isFlyUp) {
			valueCountFly = DOVirtual.EasedValue (startFly, endFly, (countTimeFly / (timeFly)), curveFly);
		} else {
			valueCountFly = DOVirtual.EasedValue (startFly, endFly, (countTimeFly / (timeFly)), curveFly);
		}

		HEAD.transform.localPosition = new Vector3 (HEAD.transform.localPosition.x, valueCountFly, HEAD.transform.localPosition.z);
		if (countTimeFly < timeFly) {
			countTimeFly += Time.fixedDeltaTime;
			if (countTimeFly > timeFly) {
				countTimeFly = timeFly;
			}
		} else {
			if (isFlyUp) {
				setInfoFly (valueCountFly, yMin, false);
			} else {
			}
		}
	}

	/// <summary>
	/// Sets up a 0.2 s rise. speedFly = 1.5 / 0.2 = 7.5 units per second, and yMin is the rest
	/// height the head returns to.
	/// </summary>
	void SetRes()
	{
		isFlyUp = true;
		valueCountFly = 0;
		countTimeFly = 0;
		startFly = oldstartFly;
		endFly = oldendFly;
		timeFly = 0.2f;
		distanceFlyUp = endFly;
		speedFly = (Mathf.Abs (startFly - endFly) / (timeFly));
		yMin = startFly;
	}
	public void setInfoFly(float sj,float ej, bool isJU)
	{
		countTimeFly = 0;
		isFlyUp = isJU;
		startFly = sj;
		endFly = ej;
		// Dividing by speedFly makes the fall from the apex also take 0.2 s.
		timeFly = (Mathf.Abs (startFly - endFly) / speedFly);
	}

	
	public void WearItem(int idItem)
	{
		HEAD.GetComponent<tk2dSprite> ().SetSprite (idItem);
		WEAPON.GetComponent<tk2dSprite> ().SetSprite (idItem);
	}

	/// <summary>
	/// Uses 3D Physics.Raycast, so tiles need 3D colliders, and tile names must parse as integers.
	/// The bounce restarts only when a different item is clicked.
	/// </summary>
	public void ButtonItemClick()
	{
		RaycastHit hit;
		Ray rayLocal = Cam.ScreenCamera.ScreenPointToRay (Input.mousePosition);
		if(Physics.Raycast(rayLocal, out hit))
		{
			for (int i = 0; i < lstItemShop.Count; i++)
			{
				if(lstItemShop[i].name == hit.transform.name)
				{
					idFocus = System.Convert.ToInt32(lstItemShop[i].name);
					if(oldClick != idFocus)
					{
						SetRes();
					}
					oldClick = idFocus;
					CheckBuying(idFocus);
					WearItem(idFocus);
					
					lstItemShop[i].transform.GetChild(0).GetComponent<tk2dSprite>().color = Focus;
					
				}else
				{
					lstItemShop[i].transform.GetChild(0).GetComponent<tk2dSprite>().color = noFocus;
				}
			}
		}
	}

	
	/// <summary>
	/// Each entry's first char minus 48 turns '0' to '9' into its digit, so only ids 0 to 9 match.
	/// Example "01-10": item 1 has flag '0', so its price is shown.
	/// </summary>
	public void CheckBuying(int idFocuss)
	{
		string[] lstMyItem = GameManager.instance.getMyItem().Split('-');
		for (int j = 0; j < lstMyItem.Length; j++)
		{
		    if(System.Convert.ToInt32 (lstMyItem[j][0]) - 48 == idFocuss)
			{
				if(lstMyItem[j][1] == '1')
				{
					txtBuyItem.text = "SELECTED";
					iconGold.SetActive(false);
					ButtonBuyGra.SetSprite("btnSelect");
				}else
				{
					txtBuyItem.text = Price + "   ";
					iconGold.SetActive(true);
					ButtonBuyGra.SetSprite("btnBuy");
				}
			}
		}
	}
	
	/// <summary>
	/// Chooses its action from the button text. A purchase deducts Price and flips the matching
	/// entry's flag from '0' to '1', e.g. "01-10" becomes "01-11"; the item is equipped only when
	/// the button is pressed again.
	/// </summary>
	public void BuyItem()
	{
		if(txtBuyItem.text == "SELECTED")
		{
			GameManager.instance.setUsingItem(idFocus);
			AudioEffect.instance.ButtonSelectSound();
			BackButton();
		}else if(GameManager.instance.getGold() >= Price)
		{
			AudioEffect.instance.ButtonBuySound();
			GameManager.instance.updateGold(GameManager.instance.getGold() - Price);
			txtBuyItem.text = "SELECTED";
			iconGold.SetActive(false);
			ButtonBuyGra.SetSprite("btnSelect");

			string[] lstMyItem = GameManager.instance.getMyItem().Split('-');
			
			
			string sumMyItem = string.Empty;
			for (int j = 0; j < lstMyItem.Length; j++)
			{
				if(System.Convert.ToInt32 (lstMyItem[j][0]) - 48 == idFocus)
				{
					string s = lstMyItem[j][1].ToString();
					s = s.Replace('0','1');
					sumMyItem += (lstMyItem[j][0]+""+s);
				}else
				{
					sumMyItem += (lstMyItem[j]);
				}
				if(j < lstMyItem.Length -1)
				{
					sumMyItem += "-";
				}
			}
			GameManager.instance.setMyItem(sumMyItem);

		}else{

			AudioEffect.instance.ButtonNotGoldSound();
			GameManager.instance.flickGold();
				Debug.Log("NOTGOLD");
		}
	}

	public void ShopClick()
	{
		isShopClick = true;
		bgShop.SetActive (true);
		// The latch is set inside the loop, so tiles are added once, and it stays false if
		// listItem has no children.
		if (!isGetListItem) {
			for (int i = 0; i < listItem.transform.childCount; i++) {
				lstItemShop.Add (listItem.transform.GetChild (i).gameObject);
				isGetListItem = true;
			}
		}
		for (int i = 0; i < lstItemShop.Count; i++)
		{
			if(lstItemShop[i].name == GameManager.instance.getUsingItem().ToString())
			{
				lstItemShop[i].transform.GetChild(0).GetComponent<tk2dSprite>().color = Focus;
			}else
			{
				lstItemShop[i].transform.GetChild(0).GetComponent<tk2dSprite>().color = noFocus;
			}
		}
		
		CheckBuying (GameManager.instance.getUsingItem());
		WearItem (GameManager.instance.getUsingItem());
		setPosContent ();
	}
	
	
	public void BackButton()
	{
		Char.SetActive (true);
		// Puts the equipped item's sprite on the gameplay player.
		PlayerController.instance.WearItem ();
		StartCoroutine (backToMenu());
	}
	
	/// <summary>
	/// Every ~0.01 s the overlay alpha rises by 0.1 until it reaches 1. The shop is hidden at full
	/// black, then the alpha falls back to 0; each step starts a new copy of the coroutine.
	/// </summary>
	IEnumerator backToMenu()
	{
		bgBackToMenu.gameObject.SetActive (true);
		yield return new WaitForSeconds (0.01f);
		if (!isBlack) {
			if (fColor < 1) {
				fColor += 0.1f;
			} else {
				fColor = 1;
				bgShop.SetActive (false);
				isBlack = true;
			}
			
			bgBackToMenu.color = new Color (0, 0, 0, fColor);
			StartCoroutine (backToMenu());
		} else {
			if (fColor > 0) {
				fColor -= 0.1f;
				StartCoroutine (backToMenu());
			} else {
				fColor = 0;
				isBlack = false;
			}
			bgBackToMenu.color = new Color (0, 0, 0, fColor);
		}
		
	}

	/// <summary>
	/// Scrolls the tile strip so the equipped item is in view; ids 0, 1 and any unknown id use 0,
	/// and 5 and 6 share the last offset.
	/// </summary>
	void setPosContent()
	{
		float xPosContent = 0;
		switch (GameManager.instance.getUsingItem ()) {
		case 0:
			xPosContent = 0;
			break;
		case 1:
			xPosContent = 0;
			break;
		case 2:
			xPosContent = -1.6f;
			break;
		case 3:
			xPosContent = -3.6f;
			break;
		case 4:
			xPosContent = -5.6f;
			break;
		case 5:
			xPosContent = -6.88859f;
			break;
		case 6:
			xPosContent = -6.88859f;
			break;
		default:
			xPosContent = 0;
			break;
		}
		Content.transform.localPosition = new Vector3 (xPosContent, Content.transform.localPosition.y, Content.transform.localPosition.z);
	}
}
