/*
 * Queues encrypted form posts to the game server and sends them one at a time from a coroutine
 * that restarts itself every frame. The public request methods read the player's current state
 * from PlayerMgr, encode it as JSON, AES-encrypt it with _Key and enqueue it under a key; a newer
 * request with the same key replaces the one already queued. Post sends the head of the queue,
 * decrypts the reply, lets Check veto it on version, maintenance or account status, and only then
 * hands the reply's "Data" node to that request's handler. Network errors, timeouts and replies
 * that cannot be parsed close the waiting screen and call SystemMgr.Restart. Nothing is sent until
 * StartPost has started the loop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class NetworkMgr : SingleTon<NetworkMgr>
{
	/// <summary>
	/// One queued request: the path relative to the server address, the encrypted form, the
	/// replacement key and the reply handler.
	/// </summary>
	private class Data
	{
		public string _Url;
		public WWWForm _Form;
		/// <summary>
		/// Replacement key. A new request with the same non-null key takes the place of the queued
		/// one, so only the latest state for that key is sent; null means the entry is never
		/// replaced.
		/// </summary>
		public string _Function;
		/// <summary>
		/// Receives the reply's "Data" node, and only when Check accepts the reply. It may be null,
		/// and the entry is then dropped once the reply arrives.
		/// </summary>
		public System.Action<JSONNode> _OnFinished;

		public Data( string _Url, WWWForm _Form, string _Function, System.Action<JSONNode> _OnFinished )
		{
			this._Url = _Url;
			this._Form = _Form;
			this._Function = _Function;
			this._OnFinished = _OnFinished;
		}
	}

	/// <summary>
	/// Shared key used to encrypt every outgoing "Data" field and to decrypt every reply. Both the
	/// request methods and Post read it at the moment they run.
	/// </summary>
	public string _Key = null;
	/// <summary>
	/// Pending requests in order. Post always sends index 0 and leaves it in the list until the
	/// reply is handled, so the head is the request in flight.
	/// </summary>
	private List<Data> _DataList = new List<Data>();
	/// <summary>
	/// Base timeout in seconds. TimeOut multiplies it by the play speed.
	/// </summary>
	private float _TimeOut = 20;



	// **** Non-public

	void AddDatatList( Data _Data )
	{
		// Every add removes any older entry with the same key, so the list holds at most one entry
		// per non-null key. That is why this forward loop, which removes while it walks, can meet
		// at most one match.
		for( int i = 0; i < _DataList.Count; ++i )
		{
			// A null key never matches, so keyless requests such as InsertMail stack up and all of
			// them get sent. A match at index 0 is the request already in flight: it leaves the
			// list, but its reply is still handled and its callback still runs.
			if( _Data._Function != null && _DataList[ i ]._Function == _Data._Function )
				RemoveDataList( _DataList[ i ] );
		}

		// Appending at the end keeps first-in, first-out order. A replacement goes to the back
		// rather than taking the old entry's place.
		_DataList.Add( _Data );
	}

	void RemoveDataList( Data _Data )
	{
		// Removes by reference. This does nothing when the entry was already removed, for example
		// when a newer request with the same key replaced it while it was in flight.
		_DataList.Remove( _Data );
	}

	IEnumerator Post()
	{
		// With an empty queue this pass only waits one frame and then starts the next pass.
		if( _DataList.Count > 0 )
		{
			Data _Data = _DataList[ 0 ];
			// The full address is the configured address for the stored login server with the
			// request's path appended. WWW starts a POST with the form's fields at once.
			WWW www = new WWW( SingleTon<ConfigMgr>.Instance.GetIP( SingleTon<PrefsMgr>.Instance.GetLoginServer() ) + _Data._Url, _Data._Form );
			// The watchdog gets the same entry. If it runs out before the reply comes, it restarts
			// the system even though this coroutine is still waiting.
			StartCoroutine( "TimeOut", _Data );
			yield return www;

			// The watchdog is stopped by name, so it must have been started with the string
			// overload, as it is above.
			StopCoroutine( "TimeOut" );
			if( www.error == null )
			{
				// A reply that cannot be read, or a callback that fails on it, restarts as a failed
				// request does, instead of ending this queue.
				try
				{
					// The whole reply body is decrypted with the same _Key used to encrypt the
					// requests, then parsed. A decrypt or parse failure lands in the catch below.
					JSONNode _JsonNode = JSON.Parse( CryptUtil.AESDecryptString( www.text, _Key ) );

					// A reply with no "Check" node is dropped without its handler running. Check
					// is evaluated before the handler, and a handler that throws part way through
					// leaves earlier changes in place and goes to the catch.
					if( _JsonNode[ "Check" ] != null && Check( _JsonNode[ "Check" ] ) && _Data._OnFinished != null )
						_Data._OnFinished( _JsonNode[ "Data" ] );
					// The entry is removed whether or not the handler ran, so a rejected reply is
					// not retried.
					RemoveDataList( _Data );
				}
				catch( System.Exception e )
				{
					Debug.LogException( e );
					SingleTon<WaitingMgr>.Instance.Close();
					SingleTon<SystemMgr>.Instance.Restart();
				}
			}
			else
			{
				// On a network error the entry stays at the head of the queue; only the waiting
				// screen is closed and a restart is requested.
				SingleTon<WaitingMgr>.Instance.Close();
				SingleTon<SystemMgr>.Instance.Restart();
			}
			// Frees the WWW after every reply, on the success and error paths alike.
			www.Dispose();
		}

		// The loop continues by starting a fresh coroutine one frame later instead of looping
		// inside this one. That is why StopCoroutine("Post") can end it between passes.
		yield return null;
		StartCoroutine( "Post" );
	}

	IEnumerator TimeOut( Data _Data )
	{
		// Example: a play speed of 2 gives 20 * 2 = 40 seconds as WaitForSeconds counts them. A
		// speed of 0 would make the wait zero, so it is treated as 1.
		float _Speed = SingleTon<PlayerMgr>.Instance.GetPlaySpeed();
		if( _Speed == 0 )
			_Speed = 1;

		yield return new WaitForSeconds( _TimeOut*_Speed );
		// Reached only when Post did not stop this coroutine first, meaning no reply arrived in
		// time.
		SingleTon<WaitingMgr>.Instance.Close();
		SingleTon<SystemMgr>.Instance.Restart();
	}



	// **** Public

	public void StartPost()
	{
		// Anything queued before the restart is dropped, so requests made before StartPost are
		// never sent.
		_DataList.Clear();

		// Stopping before starting keeps a second call from leaving two loops running that both
		// send the head entry.
		StopCoroutine( "Post" );
		StartCoroutine( "Post" );
	}

	public void StopPost()
	{
		// Ends the send loop; queued entries stay in the list until StartPost clears them.
		StopCoroutine( "Post" );
	}

	/// <summary>
	/// Returns true only when the reply's "Check" block allows its data to be used. Every rejection
	/// also acts on its own: it shows a dialog on the Title scene, and otherwise restarts or quits.
	/// An unreadable "Version" or "Maintenance" value makes int.Parse throw, which the catch in
	/// Post turns into a restart.
	/// </summary>
	bool Check( JSONNode _Check )
	{
		// A server version newer than the client's _Version wins. On the Title scene the loop is
		// stopped and a dialog is shown whose button calls TitleUIMgr.Version; on other scenes the
		// system restarts.
		if( SingleTon<SystemMgr>.Instance._Version < int.Parse( _Check[ "Version" ] ) )
		{
			if( SingleTon<SystemMgr>.Instance.GetSceneName() == "Title" )
			{
				StopPost();
				SingleTon<WaitingMgr>.Instance.Close();
				SingleTon<OneButtonMgr>.Instance.Show( SingleTon<TitleUIMgr>.Instance.Version, (int)E_OneButtonType.OneButton, 772, 0 );
			}
			else
			{
				SingleTon<SystemMgr>.Instance.Restart();
			}

			return false;
		}
		// The version test runs first, so an outdated client never reaches the maintenance or
		// account checks.
		if( int.Parse( _Check[ "Maintenance" ] ) == 1 )
		{
			if( SingleTon<SystemMgr>.Instance.GetSceneName() == "Title" )
			{
				StopPost();
				SingleTon<WaitingMgr>.Instance.Close();
				SingleTon<OneButtonMgr>.Instance.Show( SingleTon<SystemMgr>.Instance.Quit, (int)E_OneButtonType.OneButton, 772, 1 );
			}
			else
			{
				SingleTon<SystemMgr>.Instance.Restart();
			}

			return false;
		}
		// A "User" value not listed here, or no value at all, lets the reply through.
		switch( _Check[ "User" ] )
		{
		case "Error":
			SingleTon<SystemMgr>.Instance.Restart();
			return false;

		// Handled like maintenance: a dialog that quits on the Title scene, a restart elsewhere.
		// Only the message number differs.
		case "Block":
			if( SingleTon<SystemMgr>.Instance.GetSceneName() == "Title" )
			{
				StopPost();
				SingleTon<WaitingMgr>.Instance.Close();
				SingleTon<OneButtonMgr>.Instance.Show( SingleTon<SystemMgr>.Instance.Quit, (int)E_OneButtonType.OneButton, 772, 1652 );
			}
			else
			{
				SingleTon<SystemMgr>.Instance.Restart();
			}
			return false;

		// Quits straight away on every scene, with no dialog and no StopPost.
		case "Overlap":
			SingleTon<SystemMgr>.Instance.Quit();
			return false;
		}

		// All checks passed, so Post may hand "Data" to the handler.
		return true;
	}

	public void TestCheck()
	{
		// Every request method follows this pattern: build a Hashtable, encode it with MiniJSON,
		// encrypt the text with _Key, and send it as the single form field "Data". Values are read
		// when the method runs, so the queued form is a snapshot of the state at that moment.
		string _Json = CryptUtil.AESEncryptString( MiniJSON.jsonEncode( new Hashtable() {
			{ "UUID", SystemInfo.deviceUniqueIdentifier } } ), _Key );
		WWWForm _Form = new WWWForm();
		_Form.AddField( "Data", _Json );

		// TestCheckReceive uses the reply to set ConfigMgr._Test.
		Data _Data = new Data( "TestCheck.php", _Form, "TestCheck", TestCheckReceive );
		AddDatatList( _Data );
	}

	public void Time()
	{
		string _Json = CryptUtil.AESEncryptString( MiniJSON.jsonEncode( new Hashtable() {
			{ "UUID", SystemInfo.deviceUniqueIdentifier } } ), _Key );
		WWWForm _Form = new WWWForm();
		_Form.AddField( "Data", _Json );

		// TimeReceive compares the server's clock with the local one.
		Data _Data = new Data( "Time.php", _Form, "Time", TimeReceive );
		AddDatatList( _Data );
	}

	public void Login()
	{
		// Login sends the client version together with the stored login type and ID. LoginReceive
		// then loads the whole player state from the reply.
		string _Json = CryptUtil.AESEncryptString( MiniJSON.jsonEncode( new Hashtable() {
			{ "Version", SingleTon<SystemMgr>.Instance._Version },
			{ "UUID", SystemInfo.deviceUniqueIdentifier },
			{ "Type", SingleTon<PrefsMgr>.Instance.GetLoginType() },
			{ "ID", SingleTon<PrefsMgr>.Instance.GetLoginID() } } ), _Key );
		WWWForm _Form = new WWWForm();
		_Form.AddField( "Data", _Json );

		Data _Data = new Data( "Login.php", _Form, "Login", LoginReceive );
		AddDatatList( _Data );
	}

	public void UpdateTuto( string _Tutorial )
	{
		string _Json = CryptUtil.AESEncryptString( MiniJSON.jsonEncode( new Hashtable() {
			{ "UUID", SystemInfo.deviceUniqueIdentifier },
			{ "IDX", SingleTon<PlayerMgr>.Instance.GetIDX() },
			{ "TutoName", _Tutorial } } ), _Key );
		WWWForm _Form = new WWWForm();
		_Form.AddField( "Data", _Json );

		// The tutorial name is part of the key, so different tutorials each keep their own pending
		// update.
		Data _Data = new Data( "UpdateTutorial.php", _Form, "UpdateTutorial"+_Tutorial, null );
		AddDatatList( _Data );
	}

	public void UpdateArtifact( int _A_IDX, int _A_Log )
	{
		// Type, enchant, awaken and equip are read from PlayerMgr now; only the index and the log
		// value come from the caller.
		string _Json = CryptUtil.AESEncryptString( MiniJSON.jsonEncode( new Hashtable() {
			{ "UUID", SystemInfo.deviceUniqueIdentifier },
			{ "IDX", SingleTon<PlayerMgr>.Instance.GetIDX() },
			{ "A_IDX", _A_IDX },
			{ "A_Type", SingleTon<PlayerMgr>.Instance.GetArtifactType( _A_IDX ) },
			{ "A_Enchant", SingleTon<PlayerMgr>.Instance.GetArtifactEnchant( _A_IDX ) },
			{ "A_Awaken", SingleTon<PlayerMgr>.Instance.GetArtifactAwaken( _A_IDX ) },
			{ "A_Equip", SingleTon<PlayerMgr>.Instance.GetArtifactEquip( _A_IDX ) },
			{ "A_Log", _A_Log } } ), _Key );
		WWWForm _Form = new WWWForm();
		_Form.AddField( "Data", _Json );

		// Example: two UpdateArtifact(5, ...) calls before the first is sent leave only the second
		// in the queue, carrying the state read by that second call.
		Data _Data = new Data( "UpdateArtifact.php", _Form, "UpdateArtifact"+_A_IDX, null );
		AddDatatList( _Data );
	}

	public void DeleteArtifact( int _A_IDX )
	{
		string _Json = CryptUtil.AESEncryptString( MiniJSON.jsonEncode( new Hashtable() {
			{ "UUID", SystemInfo.deviceUniqueIdentifier },
			{ "IDX", SingleTon<PlayerMgr>.Instance.GetIDX() },
			{ "A_Num", _A_IDX } } ), _Key );
		WWWForm _Form = new WWWForm();
		_Form.AddField( "Data", _Json );

		// The index goes out under the field name "A_Num", not "A_IDX".
		Data _Data = new Data( "DeleteArtifact.php", _Form, "DeleteArtifact"+_A_IDX, null );
		AddDatatList( _Data );
	}

	public void UpdateConnection( int _IDX )
	{
		string _Json = CryptUtil.AESEncryptString( MiniJSON.jsonEncode( new Hashtable() {
			{ "UUID", SystemInfo.deviceUniqueIdentifier },
			{ "IDX", SingleTon<PlayerMgr>.Instance.GetIDX() },
			{ "C_IDX", _IDX } } ), _Key );
		WWWForm _Form = new WWWForm();
		_Form.AddField( "Data", _Json );

		// One pending update per connection index.
		Data _Data = new Data( "UpdateConnection.php", _Form, "UpdateConnection"+_IDX, null );
		AddDatatList( _Data );
	}

	public void UpdateSecret_Store( int _Tab, int _Num )
	{
		string _Json = CryptUtil.AESEncryptString( MiniJSON.jsonEncode( new Hashtable() {
			{ "UUID", SystemInfo.deviceUniqueIdentifier },
			{ "IDX", SingleTon<PlayerMgr>.Instance.GetIDX() },
			{ "Num", _Num },
			{ "S_Tab", _Tab },
			{ "S_Num", SingleTon<PlayerMgr>.Instance.GetSecret_StoreSNum( _Tab, _Num ) },
			{ "S_Limit", SingleTon<PlayerMgr>.Instance.GetSecret_StoreSLimit( _Tab, _Num ) },
			{ "S_Cnt", SingleTon<PlayerMgr>.Instance.GetSecret_StoreSCnt( _Tab, _Num ) } } ), _Key );
		WWWForm _Form = new WWWForm();
		_Form.AddField( "Data", _Json );

		// The comma keeps keys distinct: tab 1 with num 23 gives "1,23" and tab 12 with num 3
		// gives "12,3", which would both read "123" without it.
		Data _Data = new Data( "UpdateSecretStore.php", _Form, "UpdateSecret_Store"+_Tab+","+_Num, null );
		AddDatatList( _Data );
	}

	public void UpdatePlayerCRank()
	{
		string _Json = CryptUtil.AESEncryptString( MiniJSON.jsonEncode( new Hashtable() {
			{ "UUID", SystemInfo.deviceUniqueIdentifier },
			{ "IDX", SingleTon<PlayerMgr>.Instance.GetIDX() },
			{ "C_Rank", 0 } } ), _Key );
		WWWForm _Form = new WWWForm();
		_Form.AddField( "Data", _Json );

		// Several methods post to the same path but use different keys, so a pending rank,
		// dungeon, name or stage update never replaces another one.
		Data _Data = new Data( "UpdatePlayer.php", _Form, "UpdatePlayerCRank", null );
		AddDatatList( _Data );
	}

	public void UpdatePlayerDungeonE( int _Num )
	{
		string _Json = CryptUtil.AESEncryptString( MiniJSON.jsonEncode( new Hashtable() {
			{ "UUID", SystemInfo.deviceUniqueIdentifier },
			{ "IDX", SingleTon<PlayerMgr>.Instance.GetIDX() },
			{ "D_ContentType", _Num },
			{ "D_EntranceCount", SingleTon<PlayerMgr>.Instance.GetDungeonEEntranceCount( _Num ) },
			{ "D_BuyCount", SingleTon<PlayerMgr>.Instance.GetDungeonEBuyCount( _Num ) } } ), _Key );
		WWWForm _Form = new WWWForm();
		_Form.AddField( "Data", _Json );

		// Entrance and buy counts are read now for the given content type; the key keeps one
		// pending update per type.
		Data _Data = new Data( "UpdateDungeonE.php", _Form, "UpdateDungeonE"+_Num, null );
		AddDatatList( _Data );
	}

	public void UpdatePlayerDungeon()
	{
		string _Json = CryptUtil.AESEncryptString( MiniJSON.jsonEncode( new Hashtable() {
			{ "UUID", SystemInfo.deviceUniqueIdentifier },
			{ "IDX", SingleTon<PlayerMgr>.Instance.GetIDX() },
			{ "Dungeon", SingleTon<PlayerMgr>.Instance.GetDungeon() } } ), _Key );
		WWWForm _Form = new WWWForm();
		_Form.AddField( "Data", _Json );

		// Sends the single value PlayerMgr.GetDungeon returns.
		Data _Data = new Data( "UpdatePlayer.php", _Form, "UpdatePlayerDungeon", null );
		AddDatatList( _Data );
	}

	public void UpdatePlayerTower()
	{
		string _Json = CryptUtil.AESEncryptString( MiniJSON.jsonEncode( new Hashtable() {
			{ "UUID", SystemInfo.deviceUniqueIdentifier },
			{ "IDX", SingleTon<PlayerMgr>.Instance.GetIDX() },
			{ "Tower", SingleTon<PlayerMgr>.Instance.GetTower() } } ), _Key );
		WWWForm _Form = new WWWForm();
		_Form.AddField( "Data", _Json );

		Data _Data = new Data( "UpdatePlayer.php", _Form, "UpdatePlayerTower", null );
		AddDatatList( _Data );
	}

	public void UpdatePlayerResurrection()
	{
		string _Json = CryptUtil.AESEncryptString( MiniJSON.jsonEncode( new Hashtable() {
			{ "UUID", SystemInfo.deviceUniqueIdentifier },
			{ "IDX", SingleTon<PlayerMgr>.Instance.GetIDX() },
			{ "Resurrection", SingleTon<PlayerMgr>.Instance.GetResurrection() } } ), _Key );
		WWWForm _Form = new WWWForm();
		_Form.AddField( "Data", _Json );

		Data _Data = new Data( "UpdatePlayer.php", _Form, "UpdatePlayerResurrection", null );
		AddDatatList( _Data );
	}

	public void UpdatePlayerName()
	{
		string _Json = CryptUtil.AESEncryptString( MiniJSON.jsonEncode( new Hashtable() {
			{ "UUID", SystemInfo.deviceUniqueIdentifier },
			{ "IDX", SingleTon<PlayerMgr>.Instance.GetIDX() },
			{ "Name", SingleTon<PlayerMgr>.Instance.GetName() } } ), _Key );
		WWWForm _Form = new WWWForm();
		_Form.AddField( "Data", _Json );

		Data _Data = new Data( "UpdatePlayer.php", _Form, "UpdatePlayerName", null );
		AddDatatList( _Data );
	}

	public void UpdatePlayerStage()
	{
		string _Json = CryptUtil.AESEncryptString( MiniJSON.jsonEncode( new Hashtable() {
			{ "UUID", SystemInfo.deviceUniqueIdentifier },
			{ "IDX", SingleTon<PlayerMgr>.Instance.GetIDX() },
			{ "Stage", SingleTon<PlayerMgr>.Instance.GetStageFull() } } ), _Key );
		WWWForm _Form = new WWWForm();
		_Form.AddField( "Data", _Json );

		// Sends PlayerMgr.GetStageFull, not the stage value that LoginReceive passes to SetStage.
		Data _Data = new Data( "UpdatePlayer.php", _Form, "UpdatePlayerStage", null );
		AddDatatList( _Data );
	}

	public void UpdatePlayerFloor()
	{
		string _Json = CryptUtil.AESEncryptString( MiniJSON.jsonEncode( new Hashtable() {
			{ "UUID", SystemInfo.deviceUniqueIdentifier },
			{ "IDX", SingleTon<PlayerMgr>.Instance.GetIDX() },
			{ "Floor", SingleTon<PlayerMgr>.Instance.GetFloor() } } ), _Key );
		WWWForm _Form = new WWWForm();
		_Form.AddField( "Data", _Json );

		Data _Data = new Data( "UpdatePlayer.php", _Form, "UpdatePlayerFloor", null );
		AddDatatList( _Data );
	}

	public void UpdatePlayerExp()
	{
		string _Json = CryptUtil.AESEncryptString( MiniJSON.jsonEncode( new Hashtable() {
			{ "UUID", SystemInfo.deviceUniqueIdentifier },
			{ "IDX", SingleTon<PlayerMgr>.Instance.GetIDX() },
			{ "Lv", SingleTon<PlayerMgr>.Instance.GetLv() },
			{ "Exp", SingleTon<PlayerMgr>.Instance.GetExp() } } ), _Key );
		WWWForm _Form = new WWWForm();
		_Form.AddField( "Data", _Json );

		// Level and experience travel together under one key, so a pending update always carries a
		// matching pair.
		Data _Data = new Data( "UpdatePlayer.php", _Form, "UpdatePlayerExp", null );
		AddDatatList( _Data );
	}

	/// <summary>
	/// The count comes from the caller, not from PlayerMgr. Example: UpdateResource(3, 100)
	/// followed by UpdateResource(3, 150) before the first is sent leaves only the request carrying
	/// 150.
	/// </summary>
	public void UpdateResource( int _Num, double _Value )
	{
		string _Json = CryptUtil.AESEncryptString( MiniJSON.jsonEncode( new Hashtable() {
			{ "UUID", SystemInfo.deviceUniqueIdentifier },
			{ "IDX", SingleTon<PlayerMgr>.Instance.GetIDX() },
			{ "R_IDX", _Num },
			{ "R_Cnt", _Value } } ), _Key );
		WWWForm _Form = new WWWForm();
		_Form.AddField( "Data", _Json );

		Data _Data = new Data( "UpdateResource.php", _Form, "UpdateResource"+_Num, null );
		AddDatatList( _Data );
	}

	public void UpdatePlayerFairy()
	{
		string _Json = CryptUtil.AESEncryptString( MiniJSON.jsonEncode( new Hashtable() {
			{ "UUID", SystemInfo.deviceUniqueIdentifier },
			{ "IDX", SingleTon<PlayerMgr>.Instance.GetIDX() },
			{ "Fairy", SingleTon<PlayerMgr>.Instance.GetFairy() } } ), _Key );
		WWWForm _Form = new WWWForm();
		_Form.AddField( "Data", _Json );

		Data _Data = new Data( "UpdatePlayer.php", _Form, "UpdatePlayerFairy", null );
		AddDatatList( _Data );
	}

	public void UpdatePlayerFairyLv()
	{
		string _Json = CryptUtil.AESEncryptString( MiniJSON.jsonEncode( new Hashtable() {
			{ "UUID", SystemInfo.deviceUniqueIdentifier },
			{ "IDX", SingleTon<PlayerMgr>.Instance.GetIDX() },
			{ "FairyLv", SingleTon<PlayerMgr>.Instance.GetFairyLv() } } ), _Key );
		WWWForm _Form = new WWWForm();
		_Form.AddField( "Data", _Json );

		Data _Data = new Data( "UpdatePlayer.php", _Form, "UpdatePlayerFairyLv", null );
		AddDatatList( _Data );
	}

	public void UpdateFairyAlbum()
	{
		// Copies the album indices into an array so MiniJSON writes them as a JSON list. With a
		// count of 0 an empty list is sent.
		int[] _List = new int[ SingleTon<PlayerMgr>.Instance.GetFairyAlbumCount() ];
		for( int i = 0; i < _List.Length; i++ )
			_List[ i ] = SingleTon<PlayerMgr>.Instance.GetFairyAlbumIDX( i );

		string _Json = CryptUtil.AESEncryptString( MiniJSON.jsonEncode( new Hashtable() {
			{ "UUID", SystemInfo.deviceUniqueIdentifier },
			{ "IDX", SingleTon<PlayerMgr>.Instance.GetIDX() },
			{ "FairyAlbums", _List } } ), _Key );
		WWWForm _Form = new WWWForm();
		_Form.AddField( "Data", _Json );

		Data _Data = new Data( "UpdateFairy.php", _Form, "UpdateFairyAlbum", null );
		AddDatatList( _Data );
	}

	public void UpdatePlayerFairyWork()
	{
		string _Json = CryptUtil.AESEncryptString( MiniJSON.jsonEncode( new Hashtable() {
			{ "UUID", SystemInfo.deviceUniqueIdentifier },
			{ "IDX", SingleTon<PlayerMgr>.Instance.GetIDX() },
			{ "FairyWorkTime", SingleTon<PlayerMgr>.Instance.GetFairyWorkTime() } } ), _Key );
		WWWForm _Form = new WWWForm();
		_Form.AddField( "Data", _Json );

		Data _Data = new Data( "UpdatePlayer.php", _Form, "UpdatePlayerFairyWork", null );
		AddDatatList( _Data );
	}

	/// <summary>
	/// The speed comes from the caller, while the speed time is read from PlayerMgr when the method
	/// runs.
	/// </summary>
	public void UpdatePlayerPlaySpeed( int _Speed )
	{
		string _Json = CryptUtil.AESEncryptString( MiniJSON.jsonEncode( new Hashtable() {
			{ "UUID", SystemInfo.deviceUniqueIdentifier },
			{ "IDX", SingleTon<PlayerMgr>.Instance.GetIDX() },
			{ "PlaySpeed", _Speed },
			{ "PlaySpeedTime", SingleTon<PlayerMgr>.Instance.GetPlaySpeedTime() } } ), _Key );
		WWWForm _Form = new WWWForm();
		_Form.AddField( "Data", _Json );

		Data _Data = new Data( "UpdatePlayer.php", _Form, "UpdatePlayerPlaySpeed", null );
		AddDatatList( _Data );
	}

	public void UpdatePlayerHeroSlot()
	{
		// Always exactly four hero slots, 0 to 3, one field each.
		string _Json = CryptUtil.AESEncryptString( MiniJSON.jsonEncode( new Hashtable() {
			{ "UUID", SystemInfo.deviceUniqueIdentifier },
			{ "IDX", SingleTon<PlayerMgr>.Instance.GetIDX() },
			{ "HeroSlot0", SingleTon<PlayerMgr>.Instance.GetHeroSlot( 0 ) },
			{ "HeroSlot1", SingleTon<PlayerMgr>.Instance.GetHeroSlot( 1 ) },
			{ "HeroSlot2", SingleTon<PlayerMgr>.Instance.GetHeroSlot( 2 ) },
			{ "HeroSlot3", SingleTon<PlayerMgr>.Instance.GetHeroSlot( 3 ) } } ), _Key );
		WWWForm _Form = new WWWForm();
		_Form.AddField( "Data", _Json );

		Data _Data = new Data( "UpdatePlayer.php", _Form, "UpdatePlayerHeroSlot", null );
		AddDatatList( _Data );
	}

	public void UpdatePlayerTowerHeroSlot()
	{
		// Same four-slot layout as UpdatePlayerHeroSlot, read from the tower slots.
		string _Json = CryptUtil.AESEncryptString( MiniJSON.jsonEncode( new Hashtable() {
			{ "UUID", SystemInfo.deviceUniqueIdentifier },
			{ "IDX", SingleTon<PlayerMgr>.Instance.GetIDX() },
			{ "T_HeroSlot0", SingleTon<PlayerMgr>.Instance.GetTowerHeroSlot( 0 ) },
			{ "T_HeroSlot1", SingleTon<PlayerMgr>.Instance.GetTowerHeroSlot( 1 ) },
			{ "T_HeroSlot2", SingleTon<PlayerMgr>.Instance.GetTowerHeroSlot( 2 ) },
			{ "T_HeroSlot3", SingleTon<PlayerMgr>.Instance.GetTowerHeroSlot( 3 ) } } ), _Key );
		WWWForm _Form = new WWWForm();
		_Form.AddField( "Data", _Json );

		Data _Data = new Data( "UpdatePlayer.php", _Form, "UpdatePlayerTowerHeroSlot", null );
		AddDatatList( _Data );
	}

	/// <summary>
	/// All four values come from the caller. The fixed key means a second log queued before the
	/// first is sent replaces it.
	/// </summary>
	public void UpdateResurrectionLog( int _Stage, int _IsAdsReward, int _IsDiamondReward, int _Item )
	{
		string _Json = CryptUtil.AESEncryptString( MiniJSON.jsonEncode( new Hashtable() {
			{ "UUID", SystemInfo.deviceUniqueIdentifier },
			{ "IDX", SingleTon<PlayerMgr>.Instance.GetIDX() },
			{ "R_Stage", _Stage },
			{ "R_AD", _IsAdsReward },
			{ "R_Diamond", _IsDiamondReward },
			{ "R_Item", _Item } } ), _Key );
		WWWForm _Form = new WWWForm();
		_Form.AddField( "Data", _Json );

		Data _Data = new Data( "UpdateResurrectionLog.php", _Form, "UpdateResurrectionLog", null );
		AddDatatList( _Data );
	}

	public void CheckColosseum()
	{
		string _Json = CryptUtil.AESEncryptString( MiniJSON.jsonEncode( new Hashtable() {
			{ "UUID", SystemInfo.deviceUniqueIdentifier },
			{ "IDX", SingleTon<PlayerMgr>.Instance.GetIDX() },
			{ "ColosseumNum", SingleTon<PlayerMgr>.Instance.GetColosseumNum() } } ), _Key );
		WWWForm _Form = new WWWForm();
		_Form.AddField( "Data", _Json );

		// The reply goes to CheckColosseumReceive, which either enters the challenge or reloads
		// the colosseum state.
		Data _Data = new Data( "CheckColosseum.php", _Form, "CheckColosseum", CheckColosseumReceive );
		AddDatatList( _Data );
	}

	public void UpdateColosseum()
	{
		// Sends the full colosseum record: season number, win and match counts, score and the four
		// colosseum hero slots.
		string _Json = CryptUtil.AESEncryptString( MiniJSON.jsonEncode( new Hashtable() {
			{ "UUID", SystemInfo.deviceUniqueIdentifier },
			{ "IDX", SingleTon<PlayerMgr>.Instance.GetIDX() },
			{ "ColosseumNum", SingleTon<PlayerMgr>.Instance.GetColosseumNum() },
			{ "C_Win", SingleTon<PlayerMgr>.Instance.GetColosseumWin() },
			{ "C_Cnt", SingleTon<PlayerMgr>.Instance.GetColosseumCnt() },
			{ "C_Score", SingleTon<PlayerMgr>.Instance.GetColosseumScore() },
			{ "C_HeroSlot0", SingleTon<PlayerMgr>.Instance.GetColosseumHeroSlot( 0 ) },
			{ "C_HeroSlot1", SingleTon<PlayerMgr>.Instance.GetColosseumHeroSlot( 1 ) },
			{ "C_HeroSlot2", SingleTon<PlayerMgr>.Instance.GetColosseumHeroSlot( 2 ) },
			{ "C_HeroSlot3", SingleTon<PlayerMgr>.Instance.GetColosseumHeroSlot( 3 ) } } ), _Key );
		WWWForm _Form = new WWWForm();
		_Form.AddField( "Data", _Json );

		// UpdateColosseumReceive applies the returned rank or a season reset.
		Data _Data = new Data( "UpdateColosseum.php", _Form, "UpdateColosseum", UpdateColosseumReceive );
		AddDatatList( _Data );
	}

	public void UpdateHero( int _HeroNum, int _Log )
	{
		string _Json = CryptUtil.AESEncryptString( MiniJSON.jsonEncode( new Hashtable() {
			{ "UUID", SystemInfo.deviceUniqueIdentifier },
			{ "IDX", SingleTon<PlayerMgr>.Instance.GetIDX() },
			{ "H_IDX", _HeroNum },
			{ "H_Lv", SingleTon<PlayerMgr>.Instance.GetHeroLv( _HeroNum ) },
			{ "H_Grade", SingleTon<PlayerMgr>.Instance.GetHeroGrade( _HeroNum ) },
			{ "H_Awaken", SingleTon<PlayerMgr>.Instance.GetHeroAwaken( _HeroNum ) },
			{ "H_Log", _Log } } ), _Key );
		WWWForm _Form = new WWWForm();
		_Form.AddField( "Data", _Json );

		// Level, grade and awaken are read now; the hero number is the key suffix.
		Data _Data = new Data( "UpdateHero.php", _Form, "UpdateHero"+_HeroNum, null );
		AddDatatList( _Data );
	}

	public void UpdateResetItem( int _RI_IDX, int _RI_Change )
	{
		string _Json = CryptUtil.AESEncryptString( MiniJSON.jsonEncode( new Hashtable() {
			{ "UUID", SystemInfo.deviceUniqueIdentifier },
			{ "IDX", SingleTon<PlayerMgr>.Instance.GetIDX() },
			{ "RI_IDX", _RI_IDX },
			{ "RI_Value", SingleTon<PlayerMgr>.Instance.GetResetItem( _RI_IDX ) },
			{ "RI_Change", _RI_Change },
			{ "RI_Reset", SingleTon<TableMgr>.Instance.GetResetItemReset( _RI_IDX ) } } ), _Key );
		WWWForm _Form = new WWWForm();
		_Form.AddField( "Data", _Json );

		Data _Data = new Data( "UpdateResetItem.php", _Form, "UpdateResetItem"+_RI_IDX, null );
		AddDatatList( _Data );
	}

	public void UpdateStoreDaily( int _PackageID, int _SD_Cnt )
	{
		string _Json = CryptUtil.AESEncryptString( MiniJSON.jsonEncode( new Hashtable() {
			{ "UUID", SystemInfo.deviceUniqueIdentifier },
			{ "IDX", SingleTon<PlayerMgr>.Instance.GetIDX() },
			{ "PackageID", _PackageID },
			{ "SD_Cnt", _SD_Cnt } } ), _Key );
		WWWForm _Form = new WWWForm();
		_Form.AddField( "Data", _Json );

		Data _Data = new Data( "UpdateStoreDaily.php", _Form, "UpdateStoreDaily"+_PackageID, null );
		AddDatatList( _Data );
	}

	public void UpdateAchievementPackage( int _AP_IDX )
	{
		string _Json = CryptUtil.AESEncryptString( MiniJSON.jsonEncode( new Hashtable() {
			{ "UUID", SystemInfo.deviceUniqueIdentifier },
			{ "IDX", SingleTon<PlayerMgr>.Instance.GetIDX() },
			{ "AP_IDX", _AP_IDX },
			{ "AP_Cnt", SingleTon<PlayerMgr>.Instance.GetAchievement_Package( _AP_IDX ) } } ), _Key );
		WWWForm _Form = new WWWForm();
		_Form.AddField( "Data", _Json );

		Data _Data = new Data( "UpdateAchievementPackage.php", _Form, "UpdateAchievementPackage"+_AP_IDX, null );
		AddDatatList( _Data );
	}

	public void UpdateChargedItem( int _Num )
	{
		string _Json = CryptUtil.AESEncryptString( MiniJSON.jsonEncode( new Hashtable() {
			{ "UUID", SystemInfo.deviceUniqueIdentifier },
			{ "IDX", SingleTon<PlayerMgr>.Instance.GetIDX() },
			{ "CI_IDX", _Num },
			{ "CI_Cnt", SingleTon<PlayerMgr>.Instance.GetChargedItem( _Num ) },
			{ "CI_Time", SingleTon<PlayerMgr>.Instance.GetChargedTime( _Num ) } } ), _Key );
		WWWForm _Form = new WWWForm();
		_Form.AddField( "Data", _Json );

		Data _Data = new Data( "UpdateChargedItem.php", _Form, "UpdateChargedItem"+_Num, null );
		AddDatatList( _Data );
	}

	public void UpdatePlayerSkill( int _Num )
	{
		string _Json = CryptUtil.AESEncryptString( MiniJSON.jsonEncode( new Hashtable() {
			{ "UUID", SystemInfo.deviceUniqueIdentifier },
			{ "IDX", SingleTon<PlayerMgr>.Instance.GetIDX() },
			{ "S_IDX", _Num },
			{ "S_Enchant", SingleTon<PlayerMgr>.Instance.GetPlayerSkillEnchant( _Num ) } } ), _Key );
		WWWForm _Form = new WWWForm();
		_Form.AddField( "Data", _Json );

		Data _Data = new Data( "UpdatePlayerSkill.php", _Form, "UpdatePlayerSkill"+_Num, null );
		AddDatatList( _Data );
	}

	public void UpdateAchievementChecker( int _Category, int _Num )
	{
		string _Json = CryptUtil.AESEncryptString( MiniJSON.jsonEncode( new Hashtable() {
			{ "UUID", SystemInfo.deviceUniqueIdentifier },
			{ "IDX", SingleTon<PlayerMgr>.Instance.GetIDX() },
			{ "A_Category", _Category },
			{ "A_Num", _Num },
			{ "A_Checker", SingleTon<PlayerMgr>.Instance.GetAchievementChecker( _Category, _Num ) } } ), _Key );
		WWWForm _Form = new WWWForm();
		_Form.AddField( "Data", _Json );

		// Category and number are both in the key, separated by a comma so that different pairs
		// cannot form the same key.
		Data _Data = new Data( "UpdateAchievementChecker.php", _Form, "UpdateAchievementChecker"+_Category+","+_Num, null );
		AddDatatList( _Data );
	}

	public void UpdateAchievementValue( int _Category, int _Type )
	{
		string _Json = CryptUtil.AESEncryptString( MiniJSON.jsonEncode( new Hashtable() {
			{ "UUID", SystemInfo.deviceUniqueIdentifier },
			{ "IDX", SingleTon<PlayerMgr>.Instance.GetIDX() },
			{ "A_Category", _Category },
			{ "A_Type", _Type },
			{ "A_Value", SingleTon<PlayerMgr>.Instance.GetAchievementValue( _Category, _Type ) } } ), _Key );
		WWWForm _Form = new WWWForm();
		_Form.AddField( "Data", _Json );

		// One pending update per category and type pair.
		Data _Data = new Data( "UpdateAchievementValue.php", _Form, "UpdateAchievementValue"+_Category+","+_Type, null );
		AddDatatList( _Data );
	}

	public void UpdateGacha( int _PackageID, int _Count )
	{
		// The waiting screen opens before the request is queued. UpdateGachaReceive closes it, and
		// so do the failure paths in Post and Check.
		SingleTon<WaitingMgr>.Instance.Show();

		string _Json = CryptUtil.AESEncryptString( MiniJSON.jsonEncode( new Hashtable() {
			{ "UUID", SystemInfo.deviceUniqueIdentifier },
			{ "IDX", SingleTon<PlayerMgr>.Instance.GetIDX() },
			{ "P_ID", _PackageID },
			{ "P_Count", _Count } } ), _Key );
		WWWForm _Form = new WWWForm();
		_Form.AddField( "Data", _Json );

		// Package and count are in the key, so draws of different sizes stay queued side by side,
		// while a repeat of the same draw before sending replaces the pending one.
		Data _Data = new Data( "SelectGacha.php", _Form, "UpdateGacha"+_PackageID+","+_Count, UpdateGachaReceive );
		AddDatatList( _Data );
	}

	public void ResetHero()
	{
		string _Json = CryptUtil.AESEncryptString( MiniJSON.jsonEncode( new Hashtable() {
			{ "UUID", SystemInfo.deviceUniqueIdentifier },
			{ "IDX", SingleTon<PlayerMgr>.Instance.GetIDX() } } ), _Key );
		WWWForm _Form = new WWWForm();
		_Form.AddField( "Data", _Json );

		Data _Data = new Data( "ResetHero.php", _Form, "ResetHero", null );
		AddDatatList( _Data );
	}

	public void SelectMail( int _Type )
	{
		string _Json = CryptUtil.AESEncryptString( MiniJSON.jsonEncode( new Hashtable() {
			{ "UUID", SystemInfo.deviceUniqueIdentifier },
			{ "IDX", SingleTon<PlayerMgr>.Instance.GetIDX() },
			{ "M_Type", _Type } } ), _Key );
		WWWForm _Form = new WWWForm();
		_Form.AddField( "Data", _Json );

		// The fixed key keeps only the latest mail query. SelectMailReceive also checks the tab,
		// so a reply for a tab the player has left is ignored.
		Data _Data = new Data( "SelectMail.php", _Form, "SelectMail", SelectMailReceive );
		AddDatatList( _Data );
	}

	public void SelectRanking( int _Type )
	{
		string _Json = CryptUtil.AESEncryptString( MiniJSON.jsonEncode( new Hashtable() {
			{ "UUID", SystemInfo.deviceUniqueIdentifier },
			{ "IDX", SingleTon<PlayerMgr>.Instance.GetIDX() },
			{ "R_Type", _Type } } ), _Key );
		WWWForm _Form = new WWWForm();
		_Form.AddField( "Data", _Json );

		// Same pattern as SelectMail: one pending query, and RankingMgr's current tab decides
		// whether the reply is shown.
		Data _Data = new Data( "SelectRanking.php", _Form, "SelectRanking", SelectRankingReceive );
		AddDatatList( _Data );
	}

	public void DeleteMail( double _IDX )
	{
		string _Json = CryptUtil.AESEncryptString( MiniJSON.jsonEncode( new Hashtable() {
			{ "UUID", SystemInfo.deviceUniqueIdentifier },
			{ "IDX", SingleTon<PlayerMgr>.Instance.GetIDX() },
			{ "M_IDX", _IDX } } ), _Key );
		WWWForm _Form = new WWWForm();
		_Form.AddField( "Data", _Json );

		// The mail index is a double and is concatenated into the key in its default string form.
		Data _Data = new Data( "DeleteMail.php", _Form, "DeleteMail"+_IDX, null );
		AddDatatList( _Data );
	}

	public void InsertMail( int _Name, int _Info, int _Type, int _IDX, int _Value )
	{
		// The new-mail flag is raised when the mail is queued, not when the server confirms it.
		SingleTon<MailMgr>.Instance._New = true;

		// Unlike the other requests, this form carries no UUID field, and M_Type is always 0.
		string _Json = CryptUtil.AESEncryptString( MiniJSON.jsonEncode( new Hashtable() {
			{ "IDX", SingleTon<PlayerMgr>.Instance.GetIDX() },
			{ "M_Type", 0 },
			{ "M_Name", _Name },
			{ "M_Info", _Info },
			{ "M_ItemType", _Type },
			{ "M_ItemIDX", _IDX },
			{ "M_ItemValue", _Value } } ), _Key );
		WWWForm _Form = new WWWForm();
		_Form.AddField( "Data", _Json );

		// A null key means no replacement, so every coupon reward queued by CheckCouponReceive is
		// sent.
		Data _Data = new Data( "InsertMail.php", _Form, null, null );
		AddDatatList( _Data );
	}

	public void UpdateMail( double _IDX, double _Value )
	{
		string _Json = CryptUtil.AESEncryptString( MiniJSON.jsonEncode( new Hashtable() {
			{ "UUID", SystemInfo.deviceUniqueIdentifier },
			{ "IDX", SingleTon<PlayerMgr>.Instance.GetIDX() },
			{ "M_IDX", _IDX },
			{ "M_ItemValue", _Value } } ), _Key );
		WWWForm _Form = new WWWForm();
		_Form.AddField( "Data", _Json );

		Data _Data = new Data( "UpdateMail.php", _Form, "UpdateMail"+_IDX, null );
		AddDatatList( _Data );
	}

	public void SelectOpponent( int _Reset = 0 )
	{
		string _Json = CryptUtil.AESEncryptString( MiniJSON.jsonEncode( new Hashtable() {
			{ "UUID", SystemInfo.deviceUniqueIdentifier },
			{ "IDX", SingleTon<PlayerMgr>.Instance.GetIDX() },
			{ "Reset", _Reset } } ), _Key );
		// The reset flag defaults to 0 when the caller omits it.
		WWWForm _Form = new WWWForm();
		_Form.AddField( "Data", _Json );

		Data _Data = new Data( "SelectOpponent.php", _Form, "SelectOpponent", SelectOpponentReceive );
		AddDatatList( _Data );
	}

	public void UpdateEventValue( int _Type )
	{
		string _Json = CryptUtil.AESEncryptString( MiniJSON.jsonEncode( new Hashtable() {
			{ "UUID", SystemInfo.deviceUniqueIdentifier },
			{ "IDX", SingleTon<PlayerMgr>.Instance.GetIDX() },
			{ "E_Type", _Type },
			{ "E_Value", SingleTon<PlayerMgr>.Instance.GetEventValueFromType( _Type ) } } ), _Key );

		WWWForm _Form = new WWWForm();
		_Form.AddField( "Data", _Json );

		Data _Data = new Data( "UpdateEventValue.php", _Form, "UpdateEventValue"+_Type, null );
		AddDatatList( _Data );
	}

	public void UpdateEventCheck( int _IDX )
	{
		// The event check flag goes out as 1 or 0.
		string _Json = CryptUtil.AESEncryptString( MiniJSON.jsonEncode( new Hashtable() {
			{ "UUID", SystemInfo.deviceUniqueIdentifier },
			{ "IDX", SingleTon<PlayerMgr>.Instance.GetIDX() },
			{ "E_IDX", _IDX },
			{ "E_Check", ( SingleTon<PlayerMgr>.Instance.GetEventCheck( _IDX ) ? 1 : 0 ) } } ), _Key );

		WWWForm _Form = new WWWForm();
		_Form.AddField( "Data", _Json );

		Data _Data = new Data( "UpdateEventCheck.php", _Form, "UpdateEventCheck"+_IDX, null );
		AddDatatList( _Data );
	}

	public void Out()
	{
		string _Json = CryptUtil.AESEncryptString( MiniJSON.jsonEncode( new Hashtable() {
			{ "UUID", SystemInfo.deviceUniqueIdentifier },
			{ "IDX", SingleTon<PlayerMgr>.Instance.GetIDX() } } ), _Key );
		WWWForm _Form = new WWWForm();
		_Form.AddField( "Data", _Json );

		// OutReceive wipes the stored login and restarts.
		Data _Data = new Data( "Out.php", _Form, "Out", OutReceive );
		AddDatatList( _Data );
	}

	public void CheckCoupon( string _Coupon )
	{
		// The waiting screen opens before the coupon text is cut, so a Substring failure below
		// throws after it has opened and nothing is queued.
		SingleTon<WaitingMgr>.Instance.Show();

		// The first character becomes CT_Type and the next 16 become CN_Num, so the text needs at
		// least 17 characters; any beyond that are not sent.
		string _Json = CryptUtil.AESEncryptString( MiniJSON.jsonEncode( new Hashtable() {
			{ "UUID", SystemInfo.deviceUniqueIdentifier },
			{ "IDX", SingleTon<PlayerMgr>.Instance.GetIDX() },
			{ "CT_Type", _Coupon.Substring( 0, 1 ) },
			{ "CN_Num", _Coupon.Substring( 1, 16 ) } } ), _Key );
		WWWForm _Form = new WWWForm();
		_Form.AddField( "Data", _Json );

		Data _Data = new Data( "CheckCoupon.php", _Form, "CheckCoupon", CheckCouponReceive );
		AddDatatList( _Data );
	}

	public void UpdateExplorationTime( int _ET_IDX, double _ET_Time )
	{
		string _Json = CryptUtil.AESEncryptString( MiniJSON.jsonEncode( new Hashtable() {
			{ "UUID", SystemInfo.deviceUniqueIdentifier },
			{ "IDX", SingleTon<PlayerMgr>.Instance.GetIDX() },
			{ "ET_IDX", _ET_IDX },
			{ "ET_Time", _ET_Time } } ), _Key );
		WWWForm _Form = new WWWForm();
		_Form.AddField( "Data", _Json );

		Data _Data = new Data( "UpdateExplorationTime.php", _Form, "UpdateExplorationTime"+_ET_IDX, null );
		AddDatatList( _Data );
	}

	public void InsertExplorationHero( int _EH_IDX, int _EH_Hero )
	{
		string _Json = CryptUtil.AESEncryptString( MiniJSON.jsonEncode( new Hashtable() {
			{ "UUID", SystemInfo.deviceUniqueIdentifier },
			{ "IDX", SingleTon<PlayerMgr>.Instance.GetIDX() },
			{ "EH_IDX", _EH_IDX },
			{ "EH_Hero", _EH_Hero } } ), _Key );
		WWWForm _Form = new WWWForm();
		_Form.AddField( "Data", _Json );

		Data _Data = new Data( "InsertExplorationHero.php", _Form, "InsertExplorationHero"+_EH_IDX+","+_EH_Hero, null );
		AddDatatList( _Data );
	}

	public void DeleteExplorationHero( int _EH_IDX, int _EH_Hero )
	{
		string _Json = CryptUtil.AESEncryptString( MiniJSON.jsonEncode( new Hashtable() {
			{ "UUID", SystemInfo.deviceUniqueIdentifier },
			{ "IDX", SingleTon<PlayerMgr>.Instance.GetIDX() },
			{ "EH_IDX", _EH_IDX },
			{ "EH_Hero", _EH_Hero } } ), _Key );
		WWWForm _Form = new WWWForm();
		_Form.AddField( "Data", _Json );

		Data _Data = new Data( "DeleteExplorationHero.php", _Form, "DeleteExplorationHero"+_EH_IDX+","+_EH_Hero, null );
		AddDatatList( _Data );
	}

	public void CheckReceipt( string _Receipt )
	{
		string _Json = CryptUtil.AESEncryptString( MiniJSON.jsonEncode( new Hashtable() {
			{ "UUID", SystemInfo.deviceUniqueIdentifier },
			{ "IDX", SingleTon<PlayerMgr>.Instance.GetIDX() },
			{ "Receipt", _Receipt } } ), _Key );
		WWWForm _Form = new WWWForm();
		_Form.AddField( "Data", _Json );

		// CheckReceiptReceive calls UnityIAPMgr.OnFinish only when the server answers "OK".
		Data _Data = new Data( "Receipt.php", _Form, "CheckReceipt", CheckReceiptReceive );
		AddDatatList( _Data );
	}

	private void TimeReceive( JSONNode _Data )
	{
		// The difference is cast to int before the absolute value, so a fraction is dropped.
		// Example: server 1000 and local 1040 give |-40| = 40, which is above 30; a difference of
		// 30.9 becomes 30 and passes.
		if( Mathf.Abs( (int) ( double.Parse( _Data[ "Time" ] ) - SingleTon<SystemMgr>.Instance.GetTimestamp() ) ) > 30 )
		{
			// Stops sending before the dialog, so no further request goes out while the clocks
			// disagree. The dialog's button calls SystemMgr.Quit.
			StopPost();
			SingleTon<WaitingMgr>.Instance.Close();
			SingleTon<OneButtonMgr>.Instance.Show( SingleTon<SystemMgr>.Instance.Quit, (int)E_OneButtonType.OneButton, 772, 779 );
		}
	}

	void TestCheckReceive( JSONNode _Data )
	{
		// _Test is true when the client version is at least the version the server sends.
		SingleTon<ConfigMgr>.Instance._Test = ( SingleTon<SystemMgr>.Instance._Version >= int.Parse( _Data[ "Version" ] ) );
	}

	void LoginReceive( JSONNode _Data )
	{
		// Loads the whole player state from the login reply and only then calls TitleUIMgr.Login.
		// A field that int.Parse cannot read throws part way through, leaving the earlier setters
		// applied, and the catch in Post restarts.
		SingleTon<PlayerMgr>.Instance.SetIDX( int.Parse( _Data[ "IDX" ] ) );
		// The season number is read from the first element of the "Version" array.
		SingleTon<PlayerMgr>.Instance.SetColosseumNum( int.Parse( _Data[ "Version" ][ 0 ][ "ColosseumNum" ] ) );
		SingleTon<PlayerMgr>.Instance.SetName( _Data[ "Name" ] );
		SingleTon<PlayerMgr>.Instance.SetLv( int.Parse( _Data[ "Lv" ] ) );
		SingleTon<PlayerMgr>.Instance.SetExp( int.Parse( _Data[ "Exp" ] ) );
		SingleTon<PlayerMgr>.Instance.SetStage( int.Parse( _Data[ "Stage" ] ), false );
		SingleTon<PlayerMgr>.Instance.SetFloor( int.Parse( _Data[ "Floor" ] ) );
		SingleTon<PlayerMgr>.Instance.SetFairyWorkTime( _Data[ "FairyWorkTime" ].AsDouble );
		SingleTon<PlayerMgr>.Instance.SetAttendance( int.Parse( _Data[ "Attendance" ] ) );
		SingleTon<PlayerMgr>.Instance.SetDungeon( int.Parse( _Data[ "Dungeon" ] ) );
		SingleTon<PlayerMgr>.Instance.SetTower( int.Parse( _Data[ "Tower" ] ) );
		// Array sections are read with Count, so an empty or missing array runs no iterations.
		for( int i = 0; i < _Data[ "DungeonE" ].Count; i++ )
			SingleTon<PlayerMgr>.Instance.SetDungeonE( int.Parse( _Data[ "DungeonE" ][ i ][ "D_ContentType" ] ), int.Parse( _Data[ "DungeonE" ][ i ][ "D_EntranceCount" ] ), int.Parse( _Data[ "DungeonE" ][ i ][ "D_BuyCount" ] ) );
		for( int i = 0; i < _Data[ "Connection" ].Count; i++ )
			SingleTon<PlayerMgr>.Instance.AddConnection( int.Parse( _Data[ "Connection" ][ i ][ "C_IDX" ] ), false );
		// A missing save rank arrives as the string "null", which is checked for explicitly and
		// replaced with rank -1, score 0, last -1.
		if( _Data[ "SaveRank" ].Value != "null" )
			SingleTon<PlayerMgr>.Instance.SetSaveRank( int.Parse( _Data[ "SaveRank" ] ), int.Parse( _Data[ "SaveScore" ] ), int.Parse( _Data[ "SaveLast" ] ) );
		else
			SingleTon<PlayerMgr>.Instance.SetSaveRank( -1, 0, -1 );
		SingleTon<PlayerMgr>.Instance.SetResurrection( int.Parse( _Data[ "Resurrection" ] ) );
		SingleTon<PlayerMgr>.Instance.SetPlaySpeed( int.Parse( _Data[ "PlaySpeed" ] ) );
		SingleTon<PlayerMgr>.Instance.SetPlaySpeedTime( double.Parse( _Data[ "PlaySpeedTime" ] ) );
		// The slots are reset before the four SetHeroSlot calls, and CheckTeamColor runs only
		// after all four are set. The tower slots below follow the same order.
		SingleTon<PlayerMgr>.Instance.ResetHeroSlot();
		SingleTon<PlayerMgr>.Instance.SetHeroSlot( 0, int.Parse( _Data[ "HeroSlot0" ] ) );
		SingleTon<PlayerMgr>.Instance.SetHeroSlot( 1, int.Parse( _Data[ "HeroSlot1" ] ) );
		SingleTon<PlayerMgr>.Instance.SetHeroSlot( 2, int.Parse( _Data[ "HeroSlot2" ] ) );
		SingleTon<PlayerMgr>.Instance.SetHeroSlot( 3, int.Parse( _Data[ "HeroSlot3" ] ) );
		SingleTon<PlayerMgr>.Instance.CheckTeamColor();
		SingleTon<PlayerMgr>.Instance.ResetTowerHeroSlot();
		SingleTon<PlayerMgr>.Instance.SetTowerHeroSlot( 0, int.Parse( _Data[ "T_HeroSlot0" ] ) );
		SingleTon<PlayerMgr>.Instance.SetTowerHeroSlot( 1, int.Parse( _Data[ "T_HeroSlot1" ] ) );
		SingleTon<PlayerMgr>.Instance.SetTowerHeroSlot( 2, int.Parse( _Data[ "T_HeroSlot2" ] ) );
		SingleTon<PlayerMgr>.Instance.SetTowerHeroSlot( 3, int.Parse( _Data[ "T_HeroSlot3" ] ) );
		SingleTon<PlayerMgr>.Instance.CheckTowerTeamColor();
		for( int i = 0; i < _Data[ "Resource" ].Count; i++ )
			SingleTon<PlayerMgr>.Instance.SetResource( int.Parse( _Data[ "Resource" ][ i ][ "R_IDX" ] ), double.Parse( _Data[ "Resource" ][ i ][ "R_Cnt" ] ) );
		for( int i = 0; i < _Data[ "ExplorationTime" ].Count; i++ )
			SingleTon<PlayerMgr>.Instance.SetExplorationTime( _Data[ "ExplorationTime" ][ i ][ "ET_IDX" ].AsInt, _Data[ "ExplorationTime" ][ i ][ "ET_Time" ].AsDouble, false );
		for( int i = 0; i < _Data[ "ExplorationHero" ].Count; i++ )
			SingleTon<PlayerMgr>.Instance.AddExplorationHero( _Data[ "ExplorationHero" ][ i ][ "EH_IDX" ].AsInt, _Data[ "ExplorationHero" ][ i ][ "EH_Hero" ].AsInt, false );
		SingleTon<PlayerMgr>.Instance.SetFairy( _Data[ "Fairy" ].AsInt );
		SingleTon<PlayerMgr>.Instance.SetFairyLv( _Data[ "FairyLv" ].AsInt );
		for( int i = 0; i < _Data[ "FairyAlbum" ].Count; i++ )
			SingleTon<PlayerMgr>.Instance.SetFairyAlbum( _Data[ "FairyAlbum" ][ i ][ "F_IDX" ].AsInt );
		for( int i = 0; i < _Data[ "AchievementChecker" ].Count; i++ )
			SingleTon<PlayerMgr>.Instance.SetAchievementChecker( int.Parse( _Data[ "AchievementChecker" ][ i ][ "A_Category" ] ), int.Parse( _Data[ "AchievementChecker" ][ i ][ "A_Num" ] ), int.Parse( _Data[ "AchievementChecker" ][ i ][ "A_Checker" ] ) );
		for( int i = 0; i < _Data[ "AchievementValue" ].Count; i++ )
			SingleTon<PlayerMgr>.Instance.SetAchievementValue( int.Parse( _Data[ "AchievementValue" ][ i ][ "A_Category" ] ), int.Parse( _Data[ "AchievementValue" ][ i ][ "A_Type" ] ), double.Parse( _Data[ "AchievementValue" ][ i ][ "A_Value" ] ) );
		for( int i = 0; i < _Data[ "AchievementPackage" ].Count; i++ )
			SingleTon<PlayerMgr>.Instance.SetAchievement_Package( int.Parse( _Data[ "AchievementPackage" ][ i ][ "AP_IDX" ] ), int.Parse( _Data[ "AchievementPackage" ][ i ][ "AP_Cnt" ] ), false );
		// UpdateAchiveCheck runs after the checker, value and package loops have filled in all
		// achievement data.
		SingleTon<PlayerMgr>.Instance.UpdateAchiveCheck();
		for( int i = 0; i < _Data[ "Hero" ].Count; i++ )
			SingleTon<PlayerMgr>.Instance.SetHero( int.Parse( _Data[ "Hero" ][ i ][ "H_IDX" ] ), int.Parse( _Data[ "Hero" ][ i ][ "H_Lv" ] ), int.Parse( _Data[ "Hero" ][ i ][ "H_Grade" ] ), int.Parse( _Data[ "Hero" ][ i ][ "H_Awaken" ] ) );
		for( int i = 0; i < _Data[ "Artifact" ].Count; i++ )
			SingleTon<PlayerMgr>.Instance.AddArtifact( int.Parse( _Data[ "Artifact" ][ i ][ "A_IDX" ] ), int.Parse( _Data[ "Artifact" ][ i ][ "A_Type" ] ), int.Parse( _Data[ "Artifact" ][ i ][ "A_Enchant" ] ), int.Parse( _Data[ "Artifact" ][ i ][ "A_Awaken" ] ), int.Parse( _Data[ "Artifact" ][ i ][ "A_Equip" ] ) );
		for( int i = 0; i < _Data[ "PlayerSkill" ].Count; i++ )
			SingleTon<PlayerMgr>.Instance.SetPlayerSkillEnchant( int.Parse( _Data[ "PlayerSkill" ][ i ][ "S_IDX" ] ), int.Parse( _Data[ "PlayerSkill" ][ i ][ "S_Enchant" ] ) );
		// An empty secret store list resets tab 0 instead of setting entries.
		if( _Data[ "Secret_Store" ].Count > 0 )
		{
			for( int i = 0; i < _Data[ "Secret_Store" ].Count; i++ )
				SingleTon<PlayerMgr>.Instance.SetSecret_Store( int.Parse( _Data[ "Secret_Store" ][ i ][ "S_Tab" ] ), int.Parse( _Data[ "Secret_Store" ][ i ][ "Num" ] ), int.Parse( _Data[ "Secret_Store" ][ i ][ "S_Num" ] ), int.Parse( _Data[ "Secret_Store" ][ i ][ "S_Limit" ] ), int.Parse( _Data[ "Secret_Store" ][ i ][ "S_Cnt" ] ) );
		}
		else
			SingleTon<PlayerMgr>.Instance.ResetSecret_Store( 0 );
		for( int i = 0; i < _Data[ "ResetItem" ].Count; i++ )
			SingleTon<PlayerMgr>.Instance.SetResetItem( int.Parse( _Data[ "ResetItem" ][ i ][ "RI_IDX" ] ), int.Parse( _Data[ "ResetItem" ][ i ][ "RI_Value" ] ) );
		for( int i = 0; i < _Data[ "ChargedItem" ].Count; i++ )
			SingleTon<PlayerMgr>.Instance.SetChargedItem( int.Parse( _Data[ "ChargedItem" ][ i ][ "CI_IDX" ] ), int.Parse( _Data[ "ChargedItem" ][ i ][ "CI_Cnt" ] ), double.Parse( _Data[ "ChargedItem" ][ i ][ "CI_Time" ] ) );
		for( int i = 0; i < _Data[ "StoreDaily" ].Count; i++ )
			SingleTon<PlayerMgr>.Instance.SetStoreDaily( int.Parse( _Data[ "StoreDaily" ][ i ][ "PackageID" ] ), int.Parse( _Data[ "StoreDaily" ][ i ][ "SD_Cnt" ] ), false );
		for( int i = 0; i < _Data[ "Tuto" ].Count; i++ )
			SingleTon<PlayerMgr>.Instance.AddTuto( _Data[ "Tuto" ][ i ][ "TutoName" ], 0 );
		// A missing colosseum rank becomes 0.
		if( _Data[ "C_Rank" ] != null )
			SingleTon<PlayerMgr>.Instance.SetColosseumRank( int.Parse( _Data[ "C_Rank" ] ) );
		else
			SingleTon<PlayerMgr>.Instance.SetColosseumRank( 0 );
		// Colosseum slots are cleared whether or not "C_Win" is present, so a player without a
		// colosseum record starts with empty slots and zero win, count and score.
		SingleTon<PlayerMgr>.Instance.ResetColosseumHeroSlot();
		if( _Data[ "C_Win" ] != null )
		{
			SingleTon<PlayerMgr>.Instance.SetColosseumWin( int.Parse( _Data[ "C_Win" ] ) );
			SingleTon<PlayerMgr>.Instance.SetColosseumCnt( int.Parse( _Data[ "C_Cnt" ] ) );
			SingleTon<PlayerMgr>.Instance.SetColosseumScore( int.Parse( _Data[ "C_Score" ] ) );
			// Colosseum slots arrive as a four-element array, not as separate fields.
			SingleTon<PlayerMgr>.Instance.SetColosseumHeroSlot( 0, int.Parse( _Data[ "C_HeroSlot" ][ 0 ] ) );
			SingleTon<PlayerMgr>.Instance.SetColosseumHeroSlot( 1, int.Parse( _Data[ "C_HeroSlot" ][ 1 ] ) );
			SingleTon<PlayerMgr>.Instance.SetColosseumHeroSlot( 2, int.Parse( _Data[ "C_HeroSlot" ][ 2 ] ) );
			SingleTon<PlayerMgr>.Instance.SetColosseumHeroSlot( 3, int.Parse( _Data[ "C_HeroSlot" ][ 3 ] ) );
		}
		else
		{
			SingleTon<PlayerMgr>.Instance.SetColosseumWin( 0 );
			SingleTon<PlayerMgr>.Instance.SetColosseumCnt( 0 );
			SingleTon<PlayerMgr>.Instance.SetColosseumScore( 0 );
		}
		SingleTon<PlayerMgr>.Instance.SetEventDays( _Data[ "EventDays" ].AsInt );
		// Every double-quote character is removed from the node's text form before it is stored.
		SingleTon<PlayerMgr>.Instance.SetEventEndDate( _Data[ "EventEnd" ].ToString().Replace( "\"", string.Empty ) );
		// The event sections are optional; without them the event setters are not called.
		if( _Data[ "EventValue" ] != null )
		{
			for( int i = 0; i < _Data[ "EventValue" ].Count; i++ )
				SingleTon<PlayerMgr>.Instance.SetEventValue( int.Parse( _Data[ "EventValue" ][ i ][ "E_Type" ] ), double.Parse( _Data[ "EventValue" ][ i ][ "E_Value" ] ) );
		}
		if( _Data[ "EventCheck" ] != null )
		{
			for( int i = 0; i < _Data[ "EventCheck" ].Count; i++ )
				SingleTon<PlayerMgr>.Instance.SetEventCheck( int.Parse( _Data[ "EventCheck" ][ i ][ "E_IDX" ] ), ( int.Parse( _Data[ "EventCheck" ][ i ][ "E_Check" ] ) != 0 ) );
		}
		// The colosseum team colour is checked only after the event data, once the colosseum slots
		// are final.
		SingleTon<PlayerMgr>.Instance.CheckColosseumTeamColor();

		SingleTon<SystemMgr>.Instance.SetServerWeek( int.Parse( _Data[ "Week" ] ) );

		SingleTon<PlayerMgr>.Instance.SetFirstAccess( int.Parse( _Data[ "FirstAccess" ] ) );

		// These derived updates run last, after every stored value they may read is in place.
		SingleTon<PlayerMgr>.Instance.UpdatePlayerSkillBuff();
		SingleTon<PlayerMgr>.Instance.AutoCollectFairy();
		SingleTon<PlayerMgr>.Instance.UpdateEventCheckable();
		SingleTon<PlayerMgr>.Instance._CheckTime = true;

		// Tells the title screen that login finished, as the final step.
		SingleTon<TitleUIMgr>.Instance.Login();
	}

	private void SelectMailReceive( JSONNode _Data )
	{
		if( _Data != null )
		{
			// Mail is applied only when the mail window is visible and its selected tab equals the
			// reply's M_Type, so a late reply for a tab the player has left changes nothing.
			if( SingleTon<MailMgr>.Instance._Visible[ 0 ].activeSelf && SingleTon<MailMgr>.Instance._Selected == int.Parse( _Data[ "M_Type" ] ) )
			{
				for( int i = 0; i < _Data[ "Mail" ].Count; i++ )
					SingleTon<MailMgr>.Instance.SetMail( int.Parse( _Data[ "Mail" ][ i ][ "M_IDX" ] ), int.Parse( _Data[ "Mail" ][ i ][ "M_Name" ] ), int.Parse( _Data[ "Mail" ][ i ][ "M_Info" ] ), double.Parse( _Data[ "Mail" ][ i ][ "M_Time" ] ), int.Parse( _Data[ "Mail" ][ i ][ "M_ItemType" ] ), int.Parse( _Data[ "Mail" ][ i ][ "M_ItemIDX" ] ), int.Parse( _Data[ "Mail" ][ i ][ "M_ItemValue" ] ) );
				SingleTon<MailMgr>.Instance.SetScroll();
			}
		}
	}

	private void SelectRankingReceive( JSONNode _Data )
	{
		if( _Data != null )
		{
			// The type chosen here selects both the row fields and the "MyScore" format below. A
			// type outside 0, 1 and SC_RANKTYPE.COLOSSEUM_MYSCORE adds no rows, but the own-rank
			// labels are still filled in.
			int _Type = int.Parse( _Data[ "R_Type" ] );
			if( SingleTon<RankingMgr>.Instance._Visible[ 0 ].activeSelf && SingleTon<RankingMgr>.Instance._Selected == _Type )
			{
				for( int i = 0; i < _Data[ "Ranking" ].Count; i++ )
				{
					switch( _Type )
					{
					case 0:
						// For type 0 the displayed value is A_Value + 1; for example 9 is shown as
						// 10.
						SingleTon<RankingMgr>.Instance.SetRanking( int.Parse( _Data[ "Ranking" ][ i ][ "S_Rank" ] ), int.Parse( _Data[ "Ranking" ][ i ][ "A_Value" ] ) + 1, int.Parse( _Data[ "Ranking" ][ i ][ "Lv" ] ), _Data[ "Ranking" ][ i ][ "Name" ], int.Parse( _Data[ "Ranking" ][ i ][ "HeroSlot0" ] ), int.Parse( _Data[ "Ranking" ][ i ][ "HeroSlot1" ] ), int.Parse( _Data[ "Ranking" ][ i ][ "HeroSlot2" ] ), int.Parse( _Data[ "Ranking" ][ i ][ "HeroSlot3" ] ) );
						break;

					case 1:
						SingleTon<RankingMgr>.Instance.SetRanking( int.Parse( _Data[ "Ranking" ][ i ][ "R_Rank" ] ), int.Parse( _Data[ "Ranking" ][ i ][ "Resurrection" ] ), int.Parse( _Data[ "Ranking" ][ i ][ "Lv" ] ), _Data[ "Ranking" ][ i ][ "Name" ], int.Parse( _Data[ "Ranking" ][ i ][ "HeroSlot0" ] ), int.Parse( _Data[ "Ranking" ][ i ][ "HeroSlot1" ] ), int.Parse( _Data[ "Ranking" ][ i ][ "HeroSlot2" ] ), int.Parse( _Data[ "Ranking" ][ i ][ "HeroSlot3" ] ) );
						break;

					// This case label is a constant from SC_RANKTYPE. It reads C_-prefixed fields,
					// including the colosseum hero slots.
					case SC_RANKTYPE.COLOSSEUM_MYSCORE:
						SingleTon<RankingMgr>.Instance.SetRanking( int.Parse( _Data[ "Ranking" ][ i ][ "C_Rank" ] ), int.Parse( _Data[ "Ranking" ][ i ][ "C_Score" ] ), int.Parse( _Data[ "Ranking" ][ i ][ "Lv" ] ), _Data[ "Ranking" ][ i ][ "Name" ], int.Parse( _Data[ "Ranking" ][ i ][ "C_HeroSlot0" ] ), int.Parse( _Data[ "Ranking" ][ i ][ "C_HeroSlot1" ] ), int.Parse( _Data[ "Ranking" ][ i ][ "C_HeroSlot2" ] ), int.Parse( _Data[ "Ranking" ][ i ][ "C_HeroSlot3" ] ) );
						break;
					}
				}
				if( _Data[ "MyRank" ] != null )
				{
					// The player's rank is put into the format string that TableMgr returns for
					// that language entry.
					SingleTon<RankingMgr>.Instance._MyLabels[ 0 ].text = string.Format( SingleTon<TableMgr>.Instance.GetLanguage( null, 1530 ), _Data[ "MyRank" ].AsInt );
					switch( _Type )
					{
					case 0:
						// Type 0 adds 1 to the player's own score as well, matching the rows
						// above.
						SingleTon<RankingMgr>.Instance._MyLabels[ 1 ].text = ( int.Parse( _Data[ "MyScore" ] ) + 1 ).ToString();
						break;

					case 1:
						SingleTon<RankingMgr>.Instance._MyLabels[ 1 ].text = _Data[ "MyScore" ];
						break;

					case SC_RANKTYPE.COLOSSEUM_MYSCORE:
						SingleTon<RankingMgr>.Instance._MyLabels[ 1 ].text = _Data[ "MyScore" ];
						break;
					}
					// The level is shown with 1 added; a MyLv of 0 appears as "LV1".
					SingleTon<RankingMgr>.Instance._MyLabels[ 2 ].text = "LV" + ( int.Parse( _Data[ "MyLv" ] ) + 1 ) + " " + _Data[ "MyName" ];
					// A negative hero index clears that face; for example MyHero2 = -1 leaves slot
					// 2 blank.
					if( int.Parse( _Data[ "MyHero0" ] ) >= 0 )
						SingleTon<RankingMgr>.Instance._MyHero[ 0 ].mainTexture = SingleTon<ResourceMgr>.Instance.GetTexture( "face", int.Parse( _Data[ "MyHero0" ] ) );
					else
						SingleTon<RankingMgr>.Instance._MyHero[ 0 ].mainTexture = null;
					if( int.Parse( _Data[ "MyHero1" ] ) >= 0 )
						SingleTon<RankingMgr>.Instance._MyHero[ 1 ].mainTexture = SingleTon<ResourceMgr>.Instance.GetTexture( "face", int.Parse( _Data[ "MyHero1" ] ) );
					else
						SingleTon<RankingMgr>.Instance._MyHero[ 1 ].mainTexture = null;
					if( int.Parse( _Data[ "MyHero2" ] ) >= 0 )
						SingleTon<RankingMgr>.Instance._MyHero[ 2 ].mainTexture = SingleTon<ResourceMgr>.Instance.GetTexture( "face", int.Parse( _Data[ "MyHero2" ] ) );
					else
						SingleTon<RankingMgr>.Instance._MyHero[ 2 ].mainTexture = null;
					if( int.Parse( _Data[ "MyHero3" ] ) >= 0 )
						SingleTon<RankingMgr>.Instance._MyHero[ 3 ].mainTexture = SingleTon<ResourceMgr>.Instance.GetTexture( "face", int.Parse( _Data[ "MyHero3" ] ) );
					else
						SingleTon<RankingMgr>.Instance._MyHero[ 3 ].mainTexture = null;
				}
				// The scroll is reset only after all rows and own-rank labels are filled.
				SingleTon<RankingMgr>.Instance.SetScroll();
			}
		}
	}

	public void OutReceive( JSONNode _Data )
	{
		// Both stored login values are set to "None" before the restart, so the next start does
		// not log in with the old account.
		SingleTon<PrefsMgr>.Instance.SetLoginType( "None" );
		SingleTon<PrefsMgr>.Instance.SetLoginID( "None" );
		SingleTon<SystemMgr>.Instance.Restart();
	}

	public void CheckColosseumReceive( JSONNode _Data )
	{
		// A result other than "OK" or "Reset" does nothing except close the waiting screen at the
		// end.
		switch( _Data[ "Result" ] )
		{
		case "OK":
			SingleTon<OpponentListMgr>.Instance.EnterChallenge();
			break;

		// Reloads the colosseum state exactly as LoginReceive does, then shows a one-button dialog
		// instead of entering the challenge.
		case "Reset":
			if( _Data[ "SaveRank" ].Value != "null" )
				SingleTon<PlayerMgr>.Instance.SetSaveRank( int.Parse( _Data[ "SaveRank" ] ), int.Parse( _Data[ "SaveScore" ] ), int.Parse( _Data[ "SaveLast" ] ) );
			else
				SingleTon<PlayerMgr>.Instance.SetSaveRank( -1, 0, -1 );
			if( _Data[ "C_Rank" ] != null )
				SingleTon<PlayerMgr>.Instance.SetColosseumRank( int.Parse( _Data[ "C_Rank" ] ) );
			else
				SingleTon<PlayerMgr>.Instance.SetColosseumRank( 0 );
			SingleTon<PlayerMgr>.Instance.ResetColosseumHeroSlot();
			if( _Data[ "C_Win" ] != null )
			{
				SingleTon<PlayerMgr>.Instance.SetColosseumWin( int.Parse( _Data[ "C_Win" ] ) );
				SingleTon<PlayerMgr>.Instance.SetColosseumCnt( int.Parse( _Data[ "C_Cnt" ] ) );
				SingleTon<PlayerMgr>.Instance.SetColosseumScore( int.Parse( _Data[ "C_Score" ] ) );
				SingleTon<PlayerMgr>.Instance.SetColosseumHeroSlot( 0, int.Parse( _Data[ "C_HeroSlot" ][ 0 ] ) );
				SingleTon<PlayerMgr>.Instance.SetColosseumHeroSlot( 1, int.Parse( _Data[ "C_HeroSlot" ][ 1 ] ) );
				SingleTon<PlayerMgr>.Instance.SetColosseumHeroSlot( 2, int.Parse( _Data[ "C_HeroSlot" ][ 2 ] ) );
				SingleTon<PlayerMgr>.Instance.SetColosseumHeroSlot( 3, int.Parse( _Data[ "C_HeroSlot" ][ 3 ] ) );
			}
			else
			{
				SingleTon<PlayerMgr>.Instance.SetColosseumWin( 0 );
				SingleTon<PlayerMgr>.Instance.SetColosseumCnt( 0 );
				SingleTon<PlayerMgr>.Instance.SetColosseumScore( 0 );
			}
			SingleTon<PlayerMgr>.Instance.CheckColosseumTeamColor();
			for( int i = 0; i < _Data[ "ChargedItem" ].Count; i++ )
				SingleTon<PlayerMgr>.Instance.SetChargedItem( int.Parse( _Data[ "ChargedItem" ][ i ][ "CI_IDX" ] ), int.Parse( _Data[ "ChargedItem" ][ i ][ "CI_Cnt" ] ), double.Parse( _Data[ "ChargedItem" ][ i ][ "CI_Time" ] ) );
			SingleTon<OneButtonMgr>.Instance.Show( null, (int)E_OneButtonType.OneButton, 772, 1641 );
			break;
		}
		// The waiting screen closes after either branch.
		SingleTon<WaitingMgr>.Instance.Close();
	}

	public void SelectOpponentReceive( JSONNode _Data )
	{
		// The opponent list is cleared before the result is read, so every result value starts
		// from an empty list.
		SingleTon<OpponentMgr>.Instance.Clear();

		switch( _Data[ "Result" ] )
		{
		// The list is closed after the dialog, and no opponents are added.
		case "Check":
			SingleTon<WaitingMgr>.Instance.Close();
			SingleTon<OneButtonMgr>.Instance.Show( null, (int)E_OneButtonType.OneButton, 772, 1634 );
			SingleTon<OpponentListMgr>.Instance.Click_Close();
			break;

		case "OK":
			// Exactly three opponent entries are read, so the reply must carry at least three.
			for( int i = 0; i < 3; i++ )
			{
				int _IDX = int.Parse( _Data[ "Opponent" ][ i ][ "IDX" ] );

				// An entry is skipped when its IDX is -1 or lower or it has no C_Score, leaving an
				// empty place in the list.
				if( _IDX > -1 && _Data[ "Opponent" ][ i ][ "C_Score" ] != null )
				{
					SingleTon<OpponentMgr>.Instance.Add( _IDX, _Data[ "Opponent" ][ i ][ "Name" ], int.Parse( _Data[ "Opponent" ][ i ][ "Lv" ] ) );
					SingleTon<OpponentMgr>.Instance.SetPlayerScore( _IDX, int.Parse( _Data[ "Opponent" ][ i ][ "C_Score" ] ) );
					SingleTon<OpponentMgr>.Instance.SetPlayerRank( _IDX, int.Parse( _Data[ "Opponent" ][ i ][ "C_Rank" ] ) );
					SingleTon<OpponentMgr>.Instance.SetHero( _IDX, 0, int.Parse( _Data[ "Opponent" ][ i ][ "C_HeroSlot" ][ 0 ][ "H_IDX" ] ), int.Parse( _Data[ "Opponent" ][ i ][ "C_HeroSlot" ][ 0 ][ "H_Grade" ] ), int.Parse( _Data[ "Opponent" ][ i ][ "C_HeroSlot" ][ 0 ][ "H_Awaken" ] ) );
					SingleTon<OpponentMgr>.Instance.SetHero( _IDX, 1, int.Parse( _Data[ "Opponent" ][ i ][ "C_HeroSlot" ][ 1 ][ "H_IDX" ] ), int.Parse( _Data[ "Opponent" ][ i ][ "C_HeroSlot" ][ 1 ][ "H_Grade" ] ), int.Parse( _Data[ "Opponent" ][ i ][ "C_HeroSlot" ][ 1 ][ "H_Awaken" ] ) );
					SingleTon<OpponentMgr>.Instance.SetHero( _IDX, 2, int.Parse( _Data[ "Opponent" ][ i ][ "C_HeroSlot" ][ 2 ][ "H_IDX" ] ), int.Parse( _Data[ "Opponent" ][ i ][ "C_HeroSlot" ][ 2 ][ "H_Grade" ] ), int.Parse( _Data[ "Opponent" ][ i ][ "C_HeroSlot" ][ 2 ][ "H_Awaken" ] ) );
					SingleTon<OpponentMgr>.Instance.SetHero( _IDX, 3, int.Parse( _Data[ "Opponent" ][ i ][ "C_HeroSlot" ][ 3 ][ "H_IDX" ] ), int.Parse( _Data[ "Opponent" ][ i ][ "C_HeroSlot" ][ 3 ][ "H_Grade" ] ), int.Parse( _Data[ "Opponent" ][ i ][ "C_HeroSlot" ][ 3 ][ "H_Awaken" ] ) );
					SingleTon<OpponentMgr>.Instance.SetFairyAlbum( _IDX, int.Parse( _Data[ "Opponent" ][ i ][ "Fairy" ] ) );
					// Artifacts are added as equipment one by one; the party buff is set only
					// after all of them.
					for( int j = 0; j < _Data[ "Opponent" ][ i ][ "Artifact" ].Count; j++ )
						SingleTon<OpponentMgr>.Instance.AddEquip( _IDX, int.Parse( _Data[ "Opponent" ][ i ][ "Artifact" ][ j ][ "A_Type" ] ), int.Parse( _Data[ "Opponent" ][ i ][ "Artifact" ][ j ][ "A_Enchant" ] ), int.Parse( _Data[ "Opponent" ][ i ][ "Artifact" ][ j ][ "A_Awaken" ] ) );
					SingleTon<OpponentMgr>.Instance.SetPartyBuff( _IDX );
				}
			}
			// The screen is refreshed only after all three entries have been processed.
			SingleTon<WaitingMgr>.Instance.Close();
			SingleTon<OpponentListMgr>.Instance.SetScreen();
			break;
		}
	}

	private void UpdateColosseumReceive( JSONNode _Data )
	{
		switch( _Data[ "Result" ] )
		{
		case "OK":
			// Without a "Rank" field the stored rank stays as it was.
			if( _Data[ "Rank" ] != null )
				SingleTon<PlayerMgr>.Instance.SetColosseumRank( int.Parse( _Data[ "Rank" ] ) );
			break;

		// Same reload as the "Reset" case in CheckColosseumReceive; it also closes the bottom
		// panel.
		case "Reset":
			if( _Data[ "SaveRank" ].Value != "null" )
				SingleTon<PlayerMgr>.Instance.SetSaveRank( int.Parse( _Data[ "SaveRank" ] ), int.Parse( _Data[ "SaveScore" ] ), int.Parse( _Data[ "SaveLast" ] ) );
			else
				SingleTon<PlayerMgr>.Instance.SetSaveRank( -1, 0, -1 );
			if( _Data[ "C_Rank" ] != null )
				SingleTon<PlayerMgr>.Instance.SetColosseumRank( int.Parse( _Data[ "C_Rank" ] ) );
			else
				SingleTon<PlayerMgr>.Instance.SetColosseumRank( 0 );
			SingleTon<PlayerMgr>.Instance.ResetColosseumHeroSlot();
			if( _Data[ "C_Win" ] != null )
			{
				SingleTon<PlayerMgr>.Instance.SetColosseumWin( int.Parse( _Data[ "C_Win" ] ) );
				SingleTon<PlayerMgr>.Instance.SetColosseumCnt( int.Parse( _Data[ "C_Cnt" ] ) );
				SingleTon<PlayerMgr>.Instance.SetColosseumScore( int.Parse( _Data[ "C_Score" ] ) );
				SingleTon<PlayerMgr>.Instance.SetColosseumHeroSlot( 0, int.Parse( _Data[ "C_HeroSlot" ][ 0 ] ) );
				SingleTon<PlayerMgr>.Instance.SetColosseumHeroSlot( 1, int.Parse( _Data[ "C_HeroSlot" ][ 1 ] ) );
				SingleTon<PlayerMgr>.Instance.SetColosseumHeroSlot( 2, int.Parse( _Data[ "C_HeroSlot" ][ 2 ] ) );
				SingleTon<PlayerMgr>.Instance.SetColosseumHeroSlot( 3, int.Parse( _Data[ "C_HeroSlot" ][ 3 ] ) );
			}
			else
			{
				SingleTon<PlayerMgr>.Instance.SetColosseumWin( 0 );
				SingleTon<PlayerMgr>.Instance.SetColosseumCnt( 0 );
				SingleTon<PlayerMgr>.Instance.SetColosseumScore( 0 );
			}
			SingleTon<PlayerMgr>.Instance.CheckColosseumTeamColor();
			for( int i = 0; i < _Data[ "ChargedItem" ].Count; i++ )
				SingleTon<PlayerMgr>.Instance.SetChargedItem( int.Parse( _Data[ "ChargedItem" ][ i ][ "CI_IDX" ] ), int.Parse( _Data[ "ChargedItem" ][ i ][ "CI_Cnt" ] ), double.Parse( _Data[ "ChargedItem" ][ i ][ "CI_Time" ] ) );
			SingleTon<OneButtonMgr>.Instance.Show( null, (int)E_OneButtonType.OneButton, 772, 1641 );
			SingleTon<BottomUIMgr>.Instance.Click_Close();
			break;
		}
	}

	public void UpdateGachaReceive( JSONNode _Data )
	{
		// While the tutorial is visible its gacha steps run first.
		if( SingleTon<TutorialMgr>.Instance._Visible[ 0 ].activeSelf )
		{
			SingleTon<TutorialMgr>.Instance.GachaA();
			SingleTon<TutorialMgr>.Instance.GachaC();
		}
		// Items from an earlier draw are cleared before the new ones are added.
		SingleTon<GachaEffectMgr>.Instance.ClearItem();
		for( int i = 0; i < _Data[ "Gacha" ].Count; i++ )
		{
			// Entries without a G_Type are skipped.
			if( _Data[ "Gacha" ][ i ][ "G_Type" ] != null )
			{
				int _Type = int.Parse( _Data[ "Gacha" ][ i ][ "G_Type" ] );
				int _IDX = int.Parse( _Data[ "Gacha" ][ i ][ "G_ID" ] );
				int _Value = int.Parse( _Data[ "Gacha" ][ i ][ "G_Cnt" ] );

				switch( _Type )
				{
				case (int)E_GachaType.HeroPiece:
					// Hero pieces are added to the resource with the same index as the G_ID.
					SingleTon<PlayerMgr>.Instance.AddResource( _IDX, _Value, true );
					SingleTon<GachaEffectMgr>.Instance.AddItem( _Type, _IDX, false );
					break;

				case (int)E_GachaType.Hero:
					// The last argument of AddItem follows AddHero's result: false from AddHero
					// gives true, true gives false.
					if( !SingleTon<PlayerMgr>.Instance.AddHero( _IDX, 6, false ) )
						SingleTon<GachaEffectMgr>.Instance.AddItem( _Type, _IDX, true );
					else
						SingleTon<GachaEffectMgr>.Instance.AddItem( _Type, _IDX, false );
					break;
				}
			}
		}
		// The effect opens after every entry is added, and then the waiting screen closes.
		SingleTon<GachaEffectMgr>.Instance.Show();
		SingleTon<WaitingMgr>.Instance.Close();
	}

	public void CheckCouponReceive( JSONNode _Data )
	{
		// These defaults are only placeholders; each loop pass overwrites all five before they are
		// used.
		int _Title = 0;
		int _Info = 0;
		int _Type = -1;
		int _IDX = -1;
		int _Value = -1;

		switch( _Data[ "Result" ] )
		{
		case "OK":
			// Always three reward slots are read. Title and Info are parsed again each pass with
			// the same values.
			for( int i = 0; i < 3; i++ )
			{
				_Title = int.Parse( _Data[ "Title" ] );
				_Info = int.Parse( _Data[ "Info" ] );
				_Type = int.Parse( _Data[ "RewardType" ][ i ] );
				_IDX = int.Parse( _Data[ "RewardIDX" ][ i ] );
				_Value = int.Parse( _Data[ "RewardValue" ][ i ] );

				// A slot with a negative type is skipped. Example: RewardType [2, -1, -1] queues a
				// single mail. Each mail is queued through InsertMail with a null key, so none
				// replaces another.
				if( _Type >= 0 )
					InsertMail( _Title, _Info, _Type, _IDX, _Value );
			}
			SingleTon<OneButtonMgr>.Instance.Show( null, (int)E_OneButtonType.OneButton, 772, 1088 );
			break;

		case "Failed":
			// Error codes "0" and "2" show the same message; an unlisted code shows nothing.
			switch( _Data[ "Error" ] )
			{
			case "0":
				SingleTon<OneButtonMgr>.Instance.Show( null, (int)E_OneButtonType.OneButton, 772, 1086 );
				break;

			case "1":
				SingleTon<OneButtonMgr>.Instance.Show( null, (int)E_OneButtonType.OneButton, 772, 1952 );
				break;

			case "2":
				SingleTon<OneButtonMgr>.Instance.Show( null, (int)E_OneButtonType.OneButton, 772, 1086 );
				break;

			case "3":
				SingleTon<OneButtonMgr>.Instance.Show( null, (int)E_OneButtonType.OneButton, 772, 1087 );
				break;
			}
			break;
		}
		// The waiting screen closes after every result, including an unlisted one.
		SingleTon<WaitingMgr>.Instance.Close();
	}

	private void CheckReceiptReceive( JSONNode _Data )
	{
		if( _Data != null )
		{
			// The "Receipt" text is compared directly; any value other than "OK" does nothing.
			switch( _Data[ "Receipt" ].Value )
			{
			case "OK":
				SingleTon<UnityIAPMgr>.Instance.OnFinish();
				break;

			case "Failed":
				break;
			}
		}
	}
}
