/*
 * Drives one computer-controlled enemy character. Each frame it updates state, decides whether to
 * jump for a block, steers toward the chase position and moves. In any training mode it parks the
 * character far below the court instead. Entering ServeWait starts a coroutine that tosses and
 * hits the serve. The character returns to Wait when its controller lands on the court.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


	public class Enemy : CharacterBase 
	{
		protected override void AwakeInit()
		{
			mMyManager = CharacterSingleton<EnemyManager>.Instance;
			mOtherManager = CharacterSingleton<PlayerManager>.Instance;
			mType = StageManager.Turn.Enemy;
			mModel.transform.localEulerAngles = new Vector3(0,0,0);

		}

		// Update is called once per frame
		void Update () 
		{
			#region
			if(GameManager.Instance.TrainingNum != TrainingNumType.TrainingOff)
			{
				NowState = State.TrainingWait;
				mCharacterTransform.localPosition = new Vector3(0,-100,0);
				return;
			}
			StateUpdate();

			// A touch count of 2 means the opponents' next touch is the attack, so this is when
			// the chaser readies to block.
			if(MyManager.BallTouchCount == 2)
			{
				//ボールをブロックしに行く
				if (BallManager.Instance.PlayEndFlg == false && BallManager.Instance.IsNetHitFlag == false)
				{
					//追いかける人ならブロックしに行く！(最初Aが負けてBが追いかける時にAがブロックをする必要はなかった)
					if (this == CharacterSingleton<EnemyManager>.Instance.ChaseCharactor && NowState != State.AttackWait && NowState != State.Jump)
					{
						NowState = State.AttackWait;
					}

					if (NowState != State.Jump)
					{
						//ブロック開始するタイミング
						if (((BallManager.Instance.GetComponent<Rigidbody>().velocity.y < 0) && 
						     (BallManager.Instance.transform.localPosition.y + 
						 	BallManager.Instance.GetComponent<Rigidbody>().velocity.y * JunpTime 
						 	+ Physics.gravity.y * JunpTime * JunpTime / 2) <= MaxJumpHeight + myData._AdjustAttackTiming)
						    && this == CharacterSingleton<EnemyManager>.Instance.ChaseCharactor)
						{
							NowState = State.Jump;
							OtherManager.OtherTeamJunpEnemy(this);
						}
					}
					else
					{
						
						// Pauses the animator while the spike animation is between 28% and 30% of
						// its length, holding the pose mid-air.
						AnimatorStateInfo currentState = mAnimator.GetCurrentAnimatorStateInfo(0);
						
						if(currentState.IsName("attack_spike") && currentState.normalizedTime >= 0.3f)
						{
							mAnimator.enabled = true;
						}
						
						else if(currentState.IsName("attack_spike") && currentState.normalizedTime >= 0.28f)
						{
							mAnimator.enabled = false;
						}
					}
				}
			}

			//プレイヤーの移動先を決めて動かせる。
			MoveChasePos();

			#endregion
			
			MoveUpdate();
		}

		public override void HitBall(GameObject obj, Collider collision)
		{
			if(MyManager.BallTouchCount == 0)
			{
			}
		}

		//コートに着地した時にジャンプモードから待機モードに戻すだけ。
		void OnControllerColliderHit(ControllerColliderHit collision)  
		{
			if(collision.gameObject.tag == "Ball")
			{
			}
			else if(collision.gameObject.tag == "Court")
			{
				if (NowState == State.Jump)
				{
					NowState = State.Wait;
				}
				mMoveSpeed.y = 0;
			}
		}


		//待機モードに戻ったときにやる処理だけ記述
			//調整する時はここ触りましょう。
		public override void ChangeStateTriggerOverride()
		{
			switch(NowState)
			{
			case State.Wait:
				break;
			case State.ServeWait:
				StartCoroutine ("ServeUpdate");
				break;
			case State.ServeToss:
				break;
			case State.ServeAttack:
				break;
			case State.Receive:
				break;
			case State.Toss:
				break;
			case State.Attack:
				break;
			case State.Block:
			break;
			case State.Jump:
			break;
			}
		}

		public override void WaitInitOverride()
		{
				if(MyManager.ServeRight == true && MyManager.ServeCharacter == this)
				{
				}else{
					// Characters other than the current server snap to their default enemy
					// position for their number. coatWhichFlag records which half of the court
					// they stand on from the sign of local z.
					mCharacterTransform.position = Singleton<StageManager>.Instance.enemyDefaultPos[mCharacterNo].transform.position;
					coatWhichFlag = mCharacterTransform.localPosition.z > 0;
				}
		}


		/// <summary>
		/// Waits 2.2 seconds in total, then hides the name and disables the sub-controller before
		/// tossing the ball. It freezes the serve animation at 40% and resumes from there once the
		/// falling ball drops to serveTiming, then marks the serve active and ends.
		/// </summary>
		IEnumerator ServeUpdate()
		{
			yield return new WaitForSeconds(1.1f);
			yield return new WaitForSeconds(1.1f);
			InGameGUIManager.Instance.GeneralGUI.SetActiveCharacterName(false);
			//ボタンを無効にする
			InGameGUIManager.Instance.MainGUI.GetSubController().Disable();
			NowState = State.ServeToss;
			mAnimNameFlg = CharacterAnimation.AnimationState.ServeStart;
			mCharacterAnimation.CrossFadeChange(CharacterAnimation.AnimationState.ServeStart);
			BallManager.Instance.ServeStart();
		
			while(true)
			{
				//途中でアニメーション止めてないのでここでチェック
				AnimatorStateInfo currentState = mAnimator.GetCurrentAnimatorStateInfo(0);
				if(currentState.IsName("serve") && currentState.normalizedTime >= 0.4f)
				{
						mAnimator.enabled = false;
				}

				if (BallManager.Instance.transform.position.y <= BallManager.Instance.serveTiming && mAnimator.enabled == false)
				{
					if(BallManager.Instance.GetComponent<Rigidbody>().velocity.y < 0)
					{
						mAnimator.enabled = true;
						mAnimator.Play("serve", 0,0.4f);
						BallManager.Instance.ServeFlgActive = true;
						yield break;
					}
				}

				yield return null;
			}
			
		}

		public override int SelectDirect()
		{
			int dir;
			// Picks a random direction from 0–4 when serving or 0–8 otherwise, and redraws until
			// it differs from the ball's current PosNo.
			int directNum = BallManager.Instance.ServeFlg ? 5 : 9;
			do 
			{
				dir = Random.Range(0, directNum);
			} while (dir == BallManager.Instance.PosNo);
			return dir;
		}
		
		public override State NowState
		{
			get{return mNowState;}
			// Every assignment fires ChangeStateTrigger, even when the value is unchanged.
			set{
				mNowState = value;
				ChangeStateTrigger(true);}
		}
	}
