/*
 * Drives one auction row in the UI: SetId and SetName fill it, and SetAuc switches between the top
 * bid score and the not-auctioned text. SetBid chooses which of the bid button, the bid-made
 * marker and the closed marker show, and SetFun wires a button's click.
 */
using UnityEngine;

public class lgAuctionItemMag : MonoBehaviour {

	public int BossId;
	public int EquipId;
	public GameObject BT_Bid;
	public GameObject BT_BidList;

	public GameObject Bade;
	public UILabel EquipName;

	public GameObject Price2;
	public GameObject OverAuc;
	
	public UILabel AucCount;
	public GameObject Price1;
	public UILabel Price1Des;

	/// <summary>
	/// When not under auction, a zero equipment count blanks both labels; otherwise the count is
	/// wrapped in the NGUI color tag [F1F1F1]...[-] between two UIStringMag strings.
	/// </summary>
	public void SetAuc( bool is_auc , int Max_Scroe , int _EquipCount )
	{
		if( is_auc )
		{
			Price1.SetActive( false );
			Price2.SetActive( true );
			
			AucCount.text = Max_Scroe.ToString( );		
		}
		else
		{
			Price1.SetActive( true );
			Price2.SetActive( false );
			OverAuc.SetActive( false );
			
			if( _EquipCount == 0 )
			{
				Price1Des.text = string.Empty;
				AucCount.text = string.Empty;
			}
			else
			{
				Price1Des.text = UIStringMag.inst.UnionAucInfo + "[F1F1F1]" + _EquipCount.ToString() + "[-] " + UIStringMag.inst.UnionAucLeft;
				AucCount.text = UIStringMag.inst.UnionNoAuc;
			}
		}
	}
	
	/// <summary>
	/// Not bid shows only the button; bid and still open shows the bid-made marker; bid and over
	/// shows the button plus the closed marker.
	/// </summary>
	public void SetBid( bool is_Bid , bool _over )
	{
		if( is_Bid )
		{
			if( _over == false )
			{
				BT_Bid.SetActive( false );
				Bade.SetActive( true );
				OverAuc.SetActive( false );
			}
			else
			{
				BT_Bid.SetActive( true );
				Bade.SetActive( false );
				OverAuc.SetActive( true );
			}
		}
		else
		{
			BT_Bid.SetActive( true );
			Bade.SetActive( false );
			OverAuc.SetActive( false );
		}
	}
	
	public void SetId( int _BossId , int _EquipId )
	{
		BossId = _BossId;
		EquipId = _EquipId;
	}
	
	public void SetName( string _Name )
	{
		EquipName.text = _Name;
	}
	
	public void SetFun( GameObject _Button , UIEventListener.VoidDelegate _Temp )
	{
		// Assigns rather than adds, so it replaces any earlier click handler on that button.
		UIEventListener.Get( _Button ).onClick = _Temp;
	}
}
