/*
 * Toggles a private player state between run and attack on each left mouse click, and raises the
 * static OnStateChange event with the new state before storing it.
 */
using UnityEngine;

public class PlayerStateController : MonoBehaviour 
{
	public enum PlayerStates
	{
		run=0,
		attack=1
	}

	//定义委托类型playerStateHandler的同时（只是定义了数据类型），为其指派了具体参数
	public delegate void playerStateHandler( PlayerStates playerState );

	//delegate可以理解为一个函数的指针，用在类中时，定义为event
	public static event playerStateHandler OnStateChange;
	
	private PlayerStates playerState;

	/// <summary>
	/// With no subscribers the click is ignored entirely, so the state stays unchanged until
	/// someone subscribes.
	/// </summary>
	private void LateUpdate()
	{
		//点击屏幕事件
		if( Input.GetMouseButtonDown( 0 ) && OnStateChange != null )
		{
			//当鼠标左键按下
			switch( playerState )
			{
			case PlayerStates.run:
				OnStateChange( PlayerStates.attack );
				playerState = PlayerStates.attack;
				break;
			case PlayerStates.attack:
				OnStateChange( PlayerStates.run );
				playerState = PlayerStates.run;
				break;
			}
		}
	}
}
