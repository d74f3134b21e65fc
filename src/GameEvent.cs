/*
 * Event type that carries a string type and a data payload, together with the string names of the
 * game-wide events sent with it.
 */
using UnityEngine;
using galrera.mvc;

public class GameEvent :Event
{
	public GameEvent (string eventType,object data)
		:base(eventType, data)
	{
	}

  /// <summary>
  /// These are static fields that are not readonly, so code can reassign them; listeners match on
  /// the string value at the time of sending.
  /// </summary>
  public static string ON_START_GAME = "on_start_game";
  public static string QUIT_GAME = "quit_game";

  public static string ON_ESC_GAME = "on_esc_game";
  public static string ON_QUIT_GAME = "on_quit_game";
  public static string ON_APPLICATION_FOCUS = "on_application_focus";

  public static string ON_CONFIG_LOADED = "on_config_loaded";

  /// <summary>
  /// Names for the online flow: connecting sockets, entering a room, matching and per-game
  /// notifications.
  /// </summary>
  public static string START_ONLINE_GAME = "start_online_game";
  public static string CLIENT_IS_READY = "client_is_ready";
  public static string CONNECT_SOCKET = "connect_socket";
  public static string ON_SOCKET_CONNECTED = "on_socket_connected";
  public static string ON_MAIN_SOCKET_ERROR = "on_main_socket_error";
  public static string ON_GAME_SOCKET_CONNECTED = "on_game_socket_connected";
  public static string ON_GAME_SOCKET_ERROR = "on_game_socket_error";
  public static string ON_GAME_SOCKET_DISCONNECTED = "on_game_socket_disconnected";
  public static string ON_END_GAME = "on_end_game";
  public static string ENTER_ROOM = "enter_room";
  public static string BACK_TO_MATCH = "back_to_match";
  /// <summary>
  /// SocketInfo.SetStatus sends this event with the new MatchStatus value as its data.
  /// </summary>
  public static string UPDATE_MATCH_STATUS = "update_match_status";
  public static string UPDATE_MAIN_PING = "update_main_ping";
  public static string ON_PLACE_BOMB = "on_place_bomb";
  public static string ON_NICK_NAME_CHANGED = "on_nick_name_changed";
  public static string ON_MAP_CHANGED = "on_map_changed";
  public static string ON_SCENE_LOADED = "on_scene_loaded";

  /// <summary>
  /// Names for repeating the login and for reporting that login has finished.
  /// </summary>
  public static string CALL_LOGIN_AGAIN = "call_login_again";
  public static string ON_LOGIN_COMPLETE = "on_login_complete";
}
