/*
 * Runs a tutorial gated by scroll distance. StartTutorial must be called first; while isTutorial
 * is set, Update reads ScrollManager's distance and walks phases 0 to 6, each with its own stop
 * distance. Past that distance the phase's panel appears and time freezes. Phases 1 to 3 wait for
 * a left-button press, which also makes the cart jump; the others wait for NextBtnTapped. After
 * phase 6, endTutorial runs half a second later and notifies GameManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialController : MonoBehaviour {
	public Sprite[] tutoEn;
	public Sprite[] tutoJp;
	private GameManager gameManager;
	private GameObject tutorialPanel;
	private GameObject[] panels;
	private Cart cart;
	private ScrollManager scrollManager;
	/// <summary>
	/// setTutoContents reads this many entries from tutoEn or tutoJp, so each array needs at least
	/// seven sprites.
	/// </summary>
	private int panelNum = 7;
	private int phase;
	private int step;
	private float distance;
	private bool isTutorial;
	private bool isNextBtnTapped;
	
	private void Awake() {
		gameManager = GameObject.Find( "GameManager" ).GetComponent<GameManager>( );
		tutorialPanel = GameObject.Find( "TutorialPanel" ).gameObject;
		panels = new GameObject[panelNum];
		for( int i = 0; i < panels.Length; i++ ) {
			// Yields Panel00 to Panel06; indices of 10 or more would give names like Panel010.
			string type = "Panel0" + i;           // find子階層指定用の文字列作る
			GameObject panel = tutorialPanel.transform.FindChild( type ).gameObject; // 子階層指定して探索
			panels[i] = panel;                   // 配列に
		}
		scrollManager = GameObject.Find( "ScrollManager" ).GetComponent<ScrollManager>( );
		cart = GameObject.Find( "Cart" ).GetComponent<Cart>( );
			
		isTutorial = false;
		phase = 0;
		step = 0;
		distance = 0.0f;
		isNextBtnTapped = false;
		
		tutorialPanel.SetActive( false );
		hideAllPanels( );
		setTutoContents( );
	}
	
	// チュートリアル画像入れる
	private void setTutoContents( ) {
		Debug.Log( "Language:" + Application.systemLanguage.ToString( ) );
		Sprite[] types;
		if( SingletonMonoBehaviour<CommonFuncs>.Instance.IsJapanese( ) ) {
			types = tutoJp;
		} else {
			types = tutoEn;
		}
		
		for( int i = 0; i < panelNum; i++ ) {
			panels[i].GetComponent<Image>( ).sprite = types[i];
		}
	}
	
	void Start () {
		
	}
	
	
	
	void Update () {
		if( !isTutorial ) { return; }
		distance = scrollManager.GetDistance( );
		Debug.Log( "tutorial updating" );
		
		if( phase == 0 ) {
			phaseProcess( 15.0f, false );
		} else if( phase == 1 ) {
			phaseProcess( 22.0f, true );
		} else if( phase == 2 ) {
			phaseProcess( 35.0f, true );
		} else if( phase == 3 ) {
			phaseProcess( 62.0f, true );
		} else if( phase == 4 ) {
			phaseProcess( 175.0f, false );
		} else if( phase == 5 ) {
			phaseProcess( 225.0f, false );
		} else if( phase == 6 ) {
			phaseProcess( 325.0f, false );
		} else if( step == 0 ) {
			step++;
			Invoke( "endTutorial", 0.5f );
		}
		
	}
	
	public void StartTutorial( ) {
		phase = 0;
		step = 0;
		distance = 0.0f;
		isNextBtnTapped = false;
		isTutorial = true;
		tutorialPanel.SetActive( true ); // ステージを見せないため
	}
	
	public void DisableTutorial( ) {
		phase = 0;
		step = 0;
		distance = 0.0f;
		isNextBtnTapped = false;
		isTutorial = false;
		tutorialPanel.SetActive( false ); // ステージを見せないため
	}
	
	
	// チュートリアルの処理を行う　距離,タップPhaseならtrue
	// step 0:距離計算, 1:処理
	private void phaseProcess( float stopDistance, bool tapJump ) {
		// For example, phase 1 waits until distance exceeds 22, then shows panel 1 and freezes
		// time.
		if( step == 0 ) {
			if( distance > stopDistance ) {
				step++;
				showPanel( phase, true );
				stop( );
			}
			
		} else if( step == 1 ) {
			if( tapJump ) { // タップジャンプチュートリアル
				// Update still runs while timeScale is 0, so input is polled here. Time resumes
				// before the cart jumps.
				if( Input.GetKeyDown( KeyCode.Mouse0 ) ) {
					resume( );
					cart.TutorialJump( );
					
					showPanel( phase, false );
					step = 0;
					phase++;
				}
			} else { // 遷移ボタンON
				// Clearing the flag lets one button press advance only one phase.
				if( isNextBtnTapped ) {
					isNextBtnTapped = false;
					resume( );
					showPanel( phase, false );
					step = 0;
					phase++;
				}
			}

		}
	}
	
	private void stop( ) {
		// Zero timeScale halts scaled time, but Update keeps running so step 1 can still poll
		// input.
		Time.timeScale = 0;
	}
	
	private void resume( ) {
		Time.timeScale = 1;
	}
	
	// TutorialPanel0をContentsでマネージして、Panelはそれぞれ１枚の説明マニュアル
	private void showPanel( int paneiId, bool show ) {
		panels[paneiId].SetActive( show );
	}
	
	private void hideAllPanels( ) {
		for( int id = 0; id < panels.Length; id++ ) {
			showPanel( id, false );
		}
	}
	
	private void endTutorial( ) {
		isTutorial = false;
		tutorialPanel.SetActive( false );
		gameManager.EndTutorial( ); // コールバック処理
	}
	
	/// <summary>
	/// The flag stays set until step 1 of a non-jump phase reads it, so a press made earlier still
	/// advances that phase right away.
	/// </summary>
	public void NextBtnTapped( ) {
		isNextBtnTapped = true;
	}
	
}
