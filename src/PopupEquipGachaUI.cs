/*
 * Shows the equipment gacha popup, where the player draws equipment either with diamonds (cash) or
 * with gacha points, switching modes with two tab buttons. initUI loads the three costs from the
 * cost_list game data, selects Diamond mode and calls ReLoad, which reads the user's cash and
 * points and passes control to ChangeGachaType to relabel and re-skin the widgets for that mode.
 * Inside it, SetGachButon (Diamond) or SetGachaButton (points) fills the cost and count labels,
 * and SetGachaButton also stores costContinuous for later checks. The single and continuous
 * buttons check balance and free inventory, opening a PopupCommon on failure, and otherwise
 * requestGacha posts a gacha_go command whose reply goes to resultGacha.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class PopupEquipGachaUI : SYLayer_Popup
{
	
	/// <summary>
	/// Mode of the popup; ChangeGachaType and Update act only on Diamond and Manastone, and every
	/// mode other than Diamond is sent to the server as the point group.
	/// </summary>
	public enum eGachaType
	{
		None,
		Diamond,
		Manastone,
		Ticket
	}
	
	public UIScaleButton buttonBuyDiamond;
	public List<UISprite> spriteIcon = new List<UISprite>();
	public UtilTextList textList;
	public UILabel labelDiamondEA;
	public UILabel labelGachaDiamondInfo;
	public UILabel labelGachaNum;
	public UISprite spriteGachaNum;

	public UIScaleButton buttonGacha;
	public UISprite spriteGacha;
	public UILabel labelGacha;

	public UILabel labelGachaDiamondInfoContinuous;
	public UILabel labelContinuousNum;
	public UISprite spriteNnoticeiconLNum;

	public UIScaleButton buttonGachaContinuous;
	public UISprite spriteGachaContinuous;
	public UILabel labelGachaContinuous;

	public UIButtonImage buttonDiamondGacha;
	public UISprite spriteIconDia;
	public UIButtonImage buttonManastoneGacha;
	public UISprite spriteIconMs;

	public BannerScript spriteBanner;

	/// <summary>
	/// Cached balances, refreshed by Update and ReLoad from the user data; the button checks
	/// compare against these cached values.
	/// </summary>
	private int gachaPoint = 10;
	private int cash;

	/// <summary>
	/// Defaults that SetCost overwrites in initUI: diamondGachaCost is one diamond draw,
	/// diamondGachaCost1 the continuous diamond draw, manastoneGachaCost one point draw.
	/// </summary>
	private int diamondGachaCost = 4;
	private int diamondGachaCost1 = 40;
	private int manastoneGachaCost = 10;

	/// <summary>
	/// Draws in a full point batch; SetGachaButton multiplies the single point cost by it.
	/// </summary>
	private int continuous = 10;
	/// <summary>
	/// Number of draws in a free-point batch, at most continuous. OnGachaContinuousClick reuses
	/// it for the inventory check, so it holds whatever SetGachaButton last computed.
	/// </summary>
	private int costContinuous;
	/// <summary>
	/// Upper bound on the draw counts shown in the count badges.
	/// </summary>
	private int gachaLimit = 999;
	private eGachaType gachaType;
	/// <summary>
	/// Disables the note list's scrolling until initUI turns it back on.
	/// </summary>
	public override void init()
	{
		textList.scrollBar.enabled = false;
		textList.enabled = false;

		// The banner must be loaded here, because ChangeGachaType reads its notes into the text
		// list.
		spriteBanner.init( "gacha" );
		base.init();
	}
	public override void initUI()
	{
		textList.enabled = true;
		textList.scrollBar.enabled = true;
		
		// Costs are loaded before ReLoad, since ChangeGachaType writes them into the button
		// labels.
		SetCost();
		gachaType = eGachaType.Diamond;
		ReLoad();
	}

	private void SetCost()
	{
		ArrayList _costInfo = (ArrayList)SYGameInfoManager.Instance.getData( "cost_list" );
		diamondGachaCost = GetCost( _costInfo, "GACHA_CASH1" );
		diamondGachaCost1 = GetCost( _costInfo, "GACHA_CASH2" );
		manastoneGachaCost = GetCost( _costInfo, "GACHA_FREE" );
	}

	/// <summary>
	/// Linear search of cost_list; the first entry whose category matches wins, and 0 is returned
	/// when none matches. Each entry is cast to a dictionary and its need_value parsed, so a
	/// malformed entry throws.
	/// </summary>
	private int GetCost( ArrayList _costInfo, string _category )
	{
		foreach( object _object in _costInfo )
		{
			Dictionary<string, object> _costInfoDic = (Dictionary<string, object>)_object;

			string costCategory = _costInfoDic[ "category" ].ToString();

			if( costCategory.Equals( _category ) )
			{
				return int.Parse( _costInfoDic[ "need_value" ].ToString() );
			}
		}

		return 0;
	}

	/// <summary>
	/// Re-reads cash and points on every call, so the top balance label follows changes made
	/// elsewhere; the cost buttons are only recomputed when ChangeGachaType runs again.
	/// </summary>
	public void Update()
	{
		Dictionary<string, object> _userInfo = SYGameDataManager.Instance.getUserInfo();

		cash = SYGameDataManager.Instance.getUserCash();
		gachaPoint = int.Parse( _userInfo[ "gacha_point" ].ToString() );
		switch( gachaType )
		{
		case eGachaType.Diamond:
			labelDiamondEA.text = cash.ToString( "###,##0" );
			break;
		case eGachaType.Manastone:
			labelDiamondEA.text = gachaPoint.ToString( "###,##0" );
			break;
		}
	}

	private void ReLoad()
	{
		Dictionary<string, object> _userInfo = SYGameDataManager.Instance.getUserInfo();

		cash = SYGameDataManager.Instance.getUserCash();
		gachaPoint = int.Parse( _userInfo[ "gacha_point" ].ToString() );

		ChangeGachaType( gachaType );
	}

	/// <summary>
	/// Sets gachaType and redraws for it: Diamond shows the buy button and the banner's first note,
	/// Manastone hides the buy button and shows the second note.
	/// </summary>
	private void ChangeGachaType( eGachaType _gachaType )
	{
		gachaType = _gachaType;
		switch( gachaType )
		{
		case eGachaType.Diamond:
			buttonBuyDiamond.gameObject.SetActive( true );
			textList.Clear();
			textList.Add( spriteBanner.GetNote() );
			textList.textLabel.pivot = UILabel.Pivot.Center;

			for( int i = 0; i < spriteIcon.Count; ++i )
			{
				spriteIcon[ i ].spriteName = "icon_D";
				spriteIcon[ i ].MakePixelPerfect();
			}

			labelDiamondEA.text = cash.ToString( "###,##0" );
			labelGacha.text = Define.GetSYServerText( 40214 );
			labelGachaContinuous.text = Define.GetSYServerText( 40215 );
			// Diamond mode uses SetGachButon, which leaves costContinuous untouched.
			SetGachButon();
			spriteGacha.spriteName = "shop_button_gacha1";
			spriteGacha.MakePixelPerfect();
			spriteGachaContinuous.spriteName = "shop_button_gacha3";
			spriteGachaContinuous.MakePixelPerfect();

			// The tab for the current mode is disabled and the other enabled, which matches the
			// early returns in OnDiamondGachClick and OnManastoneGachaClick.
			buttonDiamondGacha.SetDisable( true );
			buttonManastoneGacha.SetDisable( false );

			spriteIconDia.spriteName = "icon_dia_on";
			spriteIconDia.MakePixelPerfect();
			spriteIconMs.spriteName = "icon_ms_off";
			spriteIconMs.MakePixelPerfect();
			break;
		case eGachaType.Manastone:
			buttonBuyDiamond.gameObject.SetActive( false );
			textList.Clear();
			textList.Add( spriteBanner.GetNote2() );
			textList.textLabel.pivot = UILabel.Pivot.Center;
			for( int i = 0; i < spriteIcon.Count; ++i )
			{
				spriteIcon[ i ].spriteName = "icon_MS";
				spriteIcon[ i ].MakePixelPerfect();
			}
			labelDiamondEA.text = gachaPoint.ToString( "###,##0" );
			labelGacha.text = Define.GetSYServerText( 40221 );
			
			// Point mode derives its labels from the current gachaPoint balance, including
			// costContinuous.
			SetGachaButton( manastoneGachaCost, gachaPoint );
			spriteGacha.spriteName = "shop_button_gacha2";
			spriteGacha.MakePixelPerfect();
			spriteGachaContinuous.spriteName = "shop_button_gacha4";
			spriteGachaContinuous.MakePixelPerfect();
			
			
			
			
			buttonDiamondGacha.SetDisable( false );
			buttonManastoneGacha.SetDisable( true );
			
			
			spriteIconDia.spriteName = "icon_dia_off";
			spriteIconDia.MakePixelPerfect();
			spriteIconMs.spriteName = "icon_ms_on";
			spriteIconMs.MakePixelPerfect();
			break;
		}
	}

	/// <summary>
	/// Writes the fixed diamond costs from SetCost. When cash is below one draw it hides the count
	/// badges; it never sets their text.
	/// </summary>
	private void SetGachButon()
	{
		labelGachaDiamondInfo.text = diamondGachaCost.ToString();
		labelGachaDiamondInfoContinuous.text = diamondGachaCost1.ToString();

		if( cash < diamondGachaCost )
		{
			labelGachaNum.gameObject.SetActive( false );
			spriteGachaNum.gameObject.SetActive( false );
			labelContinuousNum.gameObject.SetActive( false );
			spriteNnoticeiconLNum.gameObject.SetActive( false );
		}
	}

	/// <summary>
	/// Fills the single and continuous labels for a cost per draw and a balance, and sets
	/// costContinuous for OnGachaContinuousClick.
	/// </summary>
	private void SetGachaButton( int _cost, int _gachaMoney )
	{
		// Cannot afford one draw: badges hidden, labels show the single price and the ten-draw
		// price.
		if( _gachaMoney < _cost )
		{
			labelGachaNum.gameObject.SetActive( false );
			spriteGachaNum.gameObject.SetActive( false );
			labelGachaDiamondInfo.text = _cost.ToString();
			
			labelGachaDiamondInfoContinuous.text = ( _cost * 10 ).ToString();
			
			labelContinuousNum.gameObject.SetActive( false );
			spriteNnoticeiconLNum.gameObject.SetActive( false );

			labelGachaContinuous.text =Define.GetSYServerText( 40222, "10" ); 
		}
		else
		{
			buttonGacha.enabled = true;
			// Both operands are int, so the division already floors; cost 10 with balance 250
			// gives 25 draws.
			int _gachaNum = Mathf.FloorToInt( _gachaMoney / _cost );
			if( _gachaNum > gachaLimit ) _gachaNum = gachaLimit;
			labelGachaDiamondInfo.text = _cost.ToString();
			labelGachaNum.text = _gachaNum.ToString(); 
			
			// Full batch affordable. With cost 10 and balance 250 the batch costs 100,
			// costContinuous becomes 10 and the badge shows 2 batches.
			if( _gachaMoney >= _cost * continuous )
			{
				int _continuousCost = ( _cost * continuous );
				costContinuous = continuous;
				
				labelGachaDiamondInfoContinuous.text = _continuousCost.ToString();
				
				int _continuousNum = Mathf.FloorToInt( _gachaMoney / _continuousCost ); 
				if( _continuousNum > gachaLimit ) _continuousNum = gachaLimit;
				labelContinuousNum.text = _continuousNum.ToString(); 
				if( gachaType == eGachaType.Manastone )
				{
					labelGachaContinuous.text = Define.GetSYServerText( 40222, "10"); 
				}
			}
			else if( gachaType == eGachaType.Manastone && _gachaMoney >= ( _cost * 2 ) )
			{
				labelContinuousNum.gameObject.SetActive( false );
				spriteNnoticeiconLNum.gameObject.SetActive( false );
				costContinuous = Mathf.FloorToInt( _gachaMoney / _cost );
				labelGachaContinuous.text = Define.GetSYServerText( 40222, costContinuous.ToString() ); 
				labelGachaDiamondInfoContinuous.text = ( costContinuous * _cost ).ToString();
			}
			else
			{
				labelContinuousNum.gameObject.SetActive( false );
				spriteNnoticeiconLNum.gameObject.SetActive( false );

				labelGachaDiamondInfoContinuous.text = ( _cost * 10 ).ToString();
				labelGachaContinuous.text = Define.GetSYServerText( 40222, "10");
			}
		}
	}

	/// <summary>
	/// Opens the BuyCash popup on top of this one.
	/// </summary>
	void OnBuyDiamondClick()
	{
		SYPopupManager.Instance.pushPopup( Popup_Index.BuyCash );
	}

	void OnDiamondGachClick()
	{
		if( gachaType == eGachaType.Diamond )  return;
		ChangeGachaType( eGachaType.Diamond );


	}

	void OnManastoneGachaClick()
	{
		if( gachaType == eGachaType.Manastone )  return;
		ChangeGachaType( eGachaType.Manastone );
	}

	/// <summary>
	/// During the tutorial all checks are skipped and one draw is requested from the tutorial
	/// group.
	/// </summary>
	void OnGachaClick()
	{
		if( SYTutorialManager.Instance.IsTutorial == false )
		{
			// One draw needs one free slot: capacity 50 with 49 equipped items passes, 50 with 50
			// fails.
			int _invenCount = int.Parse( SYGameDataManager.Instance.getUserInfo()[ "inventory_count_equipments" ].ToString() );
			int _equipCount = SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentList().Count;

			if( gachaType == eGachaType.Diamond )
			{
				if( cash < diamondGachaCost )
				{
					PopupCommon _popup = PopupCommon.show();
					_popup.setTitle( Define.GetSYServerText( 40240 ) );
					_popup.setMessage( Define.GetSYServerText( 40241 ) );
					// The yes button leads to the store through responseShop; the no button just
					// closes the message.
					_popup.addYesButton( Define.GetSYServerText( 50009 ) , responseShop );
					_popup.addNoButton( Define.GetSYServerText( 40216 ) , null );
					return;
				}
				
				if( _invenCount < _equipCount + 1 )
				{
					PopupCommon _popup = PopupCommon.show();
					_popup.setTitle( Define.GetSYServerText( 40238 ) );
					_popup.setMessage( Define.GetSYServerText( 40236 ) );
					_popup.addYesButton( Define.GetSYServerText( 50009 ) , responseShop );
					_popup.addNoButton( Define.GetSYServerText( 40216 ) , null );
					return;
				}
			}
			else
			{
				// A point shortfall only gets a done button, with no store offer.
				if( gachaPoint < manastoneGachaCost )
				{
					PopupCommon _popup = PopupCommon.show();
					_popup.setTitle( Define.GetSYServerText( 40239 ) );
					_popup.setMessage( Define.GetSYServerText( 40237 ) );
					_popup.addDoneButton( Define.GetSYServerText( 40216 ) , null );
					return;
				}
				
				if( _invenCount < _equipCount + 1 )
				{
					PopupCommon _popup = PopupCommon.show();
					_popup.setTitle( Define.GetSYServerText( 40238 ) );
					_popup.setMessage( Define.GetSYServerText( 40236 ) );
					_popup.addYesButton( Define.GetSYServerText( 50009 ) , responseShop );
					_popup.addNoButton( Define.GetSYServerText( 40216 ) , null );
					return;
				}
			}
			
			// Any mode other than Diamond is charged to points.
			string _type = gachaType == eGachaType.Diamond? "cash": "point";
			
			requestGacha( _type, 1 );
		}
		else
		{
			requestGacha( "tutorial", 1 );
		}
	}
	
	/// <summary>
	/// Closes every popup, this one included, then pushes the store layer.
	/// </summary>
	private void responseShop( PopupCommon popup )
	{
		SYPopupManager.Instance.closeAll();
		SYSceneManager.Instance.pushLayer( Layer_Index.Store );
	}

	/// <summary>
	/// Unlike OnGachaClick it has no tutorial branch, so the checks always run.
	/// </summary>
	void OnGachaContinuousClick()
	{
		int _invenCount = int.Parse( SYGameDataManager.Instance.getUserInfo()[ "inventory_count_equipments" ].ToString() );
		int _equipCount = SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentList().Count;

		if( gachaType == eGachaType.Diamond )
		{
			if( cash < diamondGachaCost1 )
			{
				PopupCommon _popup = PopupCommon.show();
				_popup.setTitle( Define.GetSYServerText( 40240 ) );
				_popup.setMessage( Define.GetSYServerText( 40241 ) );
				_popup.addYesButton( Define.GetSYServerText( 50009 ) , responseShop );
				_popup.addNoButton( Define.GetSYServerText( 40216 ) , null );
				return;
			}
			
			// A continuous diamond draw needs ten free inventory slots.
			if( _invenCount < _equipCount + 10 )
			{
				PopupCommon _popup = PopupCommon.show();
				_popup.setTitle( Define.GetSYServerText( 40238 ) );
				_popup.setMessage( Define.GetSYServerText( 40236 ) );
				_popup.addYesButton( Define.GetSYServerText( 50009 ) , responseShop );
				_popup.addNoButton( Define.GetSYServerText( 40216 ) , null );
				return;
			}
		}
		else
		{
			// The threshold of two draws matches the partial-batch case in SetGachaButton.
			if( gachaPoint < manastoneGachaCost * 2 )
			{
				PopupCommon _popup = PopupCommon.show();
				_popup.setTitle( Define.GetSYServerText( 40239 ) );
				_popup.setMessage( Define.GetSYServerText( 40237 ) );
				_popup.addDoneButton( Define.GetSYServerText( 40216 ) , null );
				return;
			}
			
			// Uses the batch size last computed by SetGachaButton, e.g. 5 for a balance of 55 at
			// cost 10.
			if( _invenCount < _equipCount + costContinuous )
			{
				PopupCommon _popup = PopupCommon.show();
				_popup.setTitle( Define.GetSYServerText( 40238 ) );
				_popup.setMessage( Define.GetSYServerText( 40236 ) );
				_popup.addYesButton( Define.GetSYServerText( 50009 ) , responseShop );
				_popup.addNoButton( Define.GetSYServerText( 40216 ) , null );
				return;
			}
		}
		string _type = gachaType == eGachaType.Diamond? "cash": "point";

		// The continuous button sends count 2 and the single button count 1.
		requestGacha( _type, 2 );
	}

	
	/// <summary>
	/// Registers resultGacha as the reply handler before sending.
	/// </summary>
	private void requestGacha( string _type, int _continuous )
	{
		WebObject _webObject = new WebObject();
		_webObject.WebEvent += resultGacha;
		_webObject.setParam( "command", "gacha_go" );
		_webObject.setParam( "group", _type );
		_webObject.setParam( "count", _continuous );
		WebConnector.Instance.request( _webObject );
	}
	
	/// <summary>
	/// Acts only on the OK state; any other state leaves the popup open with nothing shown.
	/// </summary>
	public void resultGacha( Dictionary<string, object> result )
	{   
		int msg = int.Parse( ( string )result[ "state" ] );
		if( msg == (int)SYDefine.eRESULT.OK )
		{
			Dictionary<string, object> _userInfo = ( Dictionary<string, object> )result[ "result_price" ];
			// User info from result_price is applied before the new items are added.
			SYGameDataManager.Instance.SetChangeUserInfo( _userInfo );
			

			ArrayList _arrayNewItems = (ArrayList)result[ "new_items" ];
			SYGameDataManager.Instance.CharacterInfo.EquipInfo.addEquipments( _arrayNewItems );


			Dictionary<string, object> _outputList = new Dictionary<string, object>();
			_outputList.Add( "new_items", _arrayNewItems );
			// The effect gets moneyType 2 for diamonds and 1 for points, plus the new items.
			_outputList.Add( "moneyType", gachaType == eGachaType.Diamond? 2: 1 );
			SYEffectManager.Instance.pushEffect( Effect_Index.Smithy_EquipGacha,  _outputList );
			
			// The base popup's OK handling runs after the effect is queued.
			base.OnOkClick();
		}
	}
}
