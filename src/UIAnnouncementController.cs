/*
 * Runs the announcement panel. It lists PlayerClass.Global_NewsList as rows in a grid, pages
 * through them by moving the grid, and shows the selected announcement's text in a second panel.
 * Start sets the static AnnounceControlerInstance that each row uses, scales the layout by 1.2 on
 * screens not 1024 or 2048 pixels wide, and then builds the list. Rows call back to hide the
 * previous detail and to generate the new one, which is added to that row's OwnObj. Closing clears
 * the static instance and destroys the panel.
 */
using UnityEngine;
using Boomlagoon.JSON;
using System.Collections.Generic;

public class UIAnnouncementController : MonoBehaviour {

	public UILabel AnnounceMentTitle;
	public GameObject UIGrid;
	public GameObject AnnounceInfoUIGrid;
	public UILabel CurrentPageNum;
	public GameObject[] PageButton;
	public GameObject UISetsPanel;
	public UIPanel AnnounceMentPanel;
	public UIPanel AnnounceMentInfoPanel;
	public GameObject Loading;
	public static UIAnnouncementController AnnounceControlerInstance;
	public GameObject ShineeFrame;
	public UIAnnounceMentDetail CurrentAnnouceMent;
	public UILabel CurrentAnnouceTitle;
	public bool ShowNextAnnouceMent = false;
	private bool large = false;
	
	private int currentPageNum = 1;
	private int currentTotalNum = 1;
	/// <summary>
	/// Vertical distance the grid moves per page; Start raises it to 438 for the scaled layout.
	/// </summary>
	private float pageGap = 365.0f;
	
	 private List<AnnouceDetail> announceActivity = new List<AnnouceDetail>();
	
	void Start () {
		MusicCtrl.PlayEffect("pop");
		AnnounceControlerInstance = this;
		
		// Any width other than 1024 or 2048 counts as the large layout, which also selects the
		// large info-panel position and clip size in reSetCurrentAnnouncePanelInfo.
		if(UnityEngine.Screen.width != 1024 && UnityEngine.Screen.width != 2048){
			UISetsPanel.transform.localScale = new Vector3(1.2f,1.2f,1);
			UIGrid.transform.localScale = new Vector3(1.2f,1.2f,1);
			AnnounceInfoUIGrid.transform.localScale = new Vector3(1.2f,1.2f,1);
			
			large = true;
			reSetCurrentAnnouncePanelInfo();
			
			AnnounceMentPanel.transform.localPosition = new Vector3(-310,40,0);
			AnnounceMentPanel.clipRange = new Vector4(0,0,360,440);
			pageGap = 438;
		}
		
		LoadDateList();
	}
	
	/// <summary>
	/// Called by a row before it takes over: restores the info panel's position and clip range,
	/// then hides the previous announcement's detail objects.
	/// </summary>
	public void DiaActiveCurrentShowActivity(){
		reSetCurrentAnnouncePanelInfo();
		for(int i = 0 ; i < CurrentAnnouceMent.OwnObj.Count; i++){
			CurrentAnnouceMent.OwnObj[i].gameObject.SetActive(false);
		}
	}
	
	public void ShowCurrentAnnounceMentDetail(){
		_generateAnnounceMentDetailInfo(0);
	}
	
	/// <summary>
	/// Going back a page shifts the grid by -pageGap, re-enables the right button (index 1) and
	/// disables the left button (index 0) on reaching page 1.
	/// </summary>
	void LeftButtonClick(){
		if(currentPageNum > 1){
			UIGrid.transform.localPosition -= new Vector3(0,pageGap,0);
			currentPageNum --;
			_activeCurrentPageButton(1);
			
			if(currentPageNum == 1){
				_disActiveCurrentPageButton(0);
			}
		}else{
			_disActiveCurrentPageButton(0);
		}
		CurrentPageNum.text = currentPageNum.ToString()+"/"+currentTotalNum.ToString();
	}
	/// <summary>
	/// Mirrors LeftButtonClick: shifts the grid up by pageGap and disables the right button on
	/// reaching the last page; on the last page a click only rewrites the label.
	/// </summary>
	void RightButtonClick(){
		if(currentPageNum < currentTotalNum){
			UIGrid.transform.localPosition += new Vector3(0,pageGap,0);
			currentPageNum ++;
			_activeCurrentPageButton(0);
			
			if(currentPageNum == currentTotalNum){
				_disActiveCurrentPageButton(1);
			}
			
		}
		CurrentPageNum.text = currentPageNum.ToString()+"/"+currentTotalNum.ToString();
	}
	
	void CloseButtonClick(){
		MusicCtrl.PlayEffect("close");
		AnnounceControlerInstance = null;
		Destroy(gameObject);
	}
	
	void reSetCurrentAnnouncePanelInfo(){
		if(large){
			AnnounceMentInfoPanel.transform.localPosition = new Vector3(191,-20,0);
			AnnounceMentInfoPanel.clipRange = new Vector4(0,0,580,460);
		}else{
			AnnounceMentInfoPanel.transform.localPosition = new Vector3(160,-17.5f,0);
			AnnounceMentInfoPanel.clipRange = new Vector4(0,0,500,380);
		}
	}
	
	/// <summary>
	/// Both page-button helpers check the collider first, so repeated calls leave the state
	/// unchanged.
	/// </summary>
	void _disActiveCurrentPageButton(int index){
		if(PageButton[index].GetComponent<BoxCollider>().enabled){
			PageButton[index].GetComponent<BoxCollider>().enabled = false;
			PageButton[index].transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong018";
		}
	}
	
	void _activeCurrentPageButton(int index){
		if(!PageButton[index].GetComponent<BoxCollider>().enabled){
			PageButton[index].GetComponent<BoxCollider>().enabled = true;
			PageButton[index].transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong010";
		}
	}
	
	void _generateAnnounceMentDetail(int index, AnnouceDetail detail){
		GameObject _announceDetail = Instantiate(Resources.Load("Prefabs/nornetro/ActivityCenter/AnounceMent")) as GameObject;
		_announceDetail.transform.parent = UIGrid.transform;
		_announceDetail.transform.localScale = Vector3.one;
		// Rows are spaced 73 units apart starting at y = 145: index 0 sits at 145 and index 4 at
		// -147.
		_announceDetail.transform.localPosition = new Vector3(0,145 - index * 73,0);
		_announceDetail.GetComponent<UIAnnounceMentDetail>().SetCurrentAnnounceInfo(detail,index);
	}
	
	void _generateAnnounceMentDetailInfo(int index){
		GameObject _announceDetailInfo = Instantiate(Resources.Load("Prefabs/nornetro/ActivityCenter/AnnounceInfo")) as GameObject;
		_announceDetailInfo.transform.parent = AnnounceInfoUIGrid.transform;
		_announceDetailInfo.transform.localScale = Vector3.one;
		_announceDetailInfo.transform.localPosition = new Vector3(0,165 - index * 75,0);
		
		_announceDetailInfo.transform.FindChild("content").GetComponent<UILabel>().text = CurrentAnnouceMent.CurrentAnnounceDetail.desp;
		float _currentLabelLenth = _announceDetailInfo.transform.FindChild("content").GetComponent<UILabel>().localSize.y;
		
		// The collider takes the label's rendered height and its center moves down by half of it;
		// a 200-unit label gives size y 200 and center y -100.
		BoxCollider col = _announceDetailInfo.GetComponent<BoxCollider>();
		col.size = new Vector3(col.size.x,_currentLabelLenth,0);
		col.center = new Vector3(0,-_currentLabelLenth/2,0);
		
		CurrentAnnouceMent.OwnObj.Add(_announceDetailInfo);
	}
	
	void _showAnnounceList(){
		for(int i = 0 ; i < announceActivity.Count ; i++){
			_generateAnnounceMentDetail(i, announceActivity[i]);
		}
		
		// Pages hold five rows, rounded up, with at least one page: 12 items give 12/5 = 2 plus 1
		// for the remainder, so 3 pages, and 0 items give 1.
		currentTotalNum = announceActivity.Count/5;
		if((announceActivity.Count % 5 > 0) || currentTotalNum == 0){
			currentTotalNum ++;
		}
		
		// The list starts on page 1, so the left button is always disabled; the right button is
		// disabled only when there is a single page.
		_disActiveCurrentPageButton(0);
		if(currentTotalNum < 2){
			_disActiveCurrentPageButton(1);
		}
		CurrentPageNum.text = currentPageNum.ToString()+"/"+currentTotalNum.ToString();
		Loading.gameObject.SetActive(false);
	}
	
	void LoadDateList(){
		
		// Reads the shared news list directly; with no news the grid stays hidden and the empty
		// list still shows page 1/1 and ends Loading.
		announceActivity = PlayerClass.Global_NewsList;
		if(announceActivity.Count > 0){
			UIGrid.gameObject.SetActive(true);
		}
		_showAnnounceList();
	}
}
