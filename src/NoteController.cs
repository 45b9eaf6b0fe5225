/*
 * Moves one pooled note through a thrown arc, a struck arc and its removal, all timed by the music
 * clock. PopulateInitialValues solves launch speeds so the note reaches the punch point exactly at
 * TotalflyingTime. The punch methods record the hit position and set FlyState to 2 (accurate) or 3
 * (not accurate). Update then advances the matching closed-form trajectory with a smoothed time
 * step and checks whether to burst or hand the note back to the pool. Special notes only rise and
 * fall in place while thrown, and after ChangeAccuratePunchNotOffset they fly toward
 * SpecialHidePosition.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class NoteController : NoteControllerBase
{
	public Transform RealBody;//自旋转
	public Transform Shadow;//阴影

	private float GravityY = DEFAULT_GRAVITY; // 重力系数
	private const float DEFAULT_GRAVITY = 900; // 重力系数
	private Vector3 ThrowPosition;
	private const float WindVelocityX = 60;
	private const float WindVelocityZ = -50;
	private const float RotateSpeed = 400;//旋转速度

	private const float RotateSpeedAfterPunch = 4 * 300;

	public float PunchPosX = -18;
	public float PunchPosY = 47;
	public float PunchPosZ = DefaultPunchPosZ;
	
	// 准确击打动画
	private const float accuratePunchSpeedX = 380; // 准确击打时的初始速度（前后移）
	private const float accuratePunchSpeedY = 115;
	private const float accuratePunchSpeedZ = 0;
	
	// 不准确击打动画
	private const float noneAccuratePunchSpeedX = 80; // 不准确击打时的初始速度（前移）
	private const float noneAccuratePunchSpeedY = 60;
	private const float noneAccuratePunchSpeedZ = 0;

	private float XInitSpeed;
	private float YInitSpeed;
	private float ZInitSpeed;

	private float throwFlyTime; // 计算飞行的时间
	private float punchFlytime;

	private float lastMusicTime;
	private int FlyState = 0;

	private Vector3 RealHitPosition;

	public bool isSpecialGameObject = false;
	Vector3 SpecialInitPosition = new Vector3(-20, 43, 18);
	Vector3 SpecialHitPosition = new Vector3(-20, 30, 18);
	Vector3 SpecialHidePosition = new Vector3(97.3f, 60.8f, 99f);

	private float TotalDeltaTime;
	float _maxframe = 0.02f;
	float OffsetTime;

	void Awake()
	{
		gameController = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		SortingGroup tempSortingGroup = GetComponent<SortingGroup>();
		if (tempSortingGroup == null) //屏蔽掉这个会bug
		{
			tempSortingGroup = gameObject.AddComponent<SortingGroup>();
		}
		// The sorting order is taken from the note count at creation time, so a note created later
		// gets a higher order and draws over earlier ones.
		tempSortingGroup.sortingOrder = gameController.noteList.Count;
		if(!isSpecialGameObject)
			ThrowPosition = new Vector3(12, ThrowPosY, ThrowPosZ);
		else
			ThrowPosition = SpecialInitPosition;
	}

	public override void PopulateInitialValues(bool defaultPunchPosition = true)
	{
		// Gravity scales with 1/T², so the arc keeps its shape for any flight time: it is about
		// 100 when TotalflyingTime is 1, and about 400 when it is 0.5.
		GravityY = 99.999f/TotalflyingTime/TotalflyingTime;

		if(!isSpecialGameObject)
			ThrowPosition = new Vector3(12, ThrowPosY, ThrowPosZ);
		else
			ThrowPosition = SpecialInitPosition;
		transform.position = ThrowPosition;
		Shadow.gameObject.SetActive(true);

		if(defaultPunchPosition)
		{
			PunchPosX = -18;
			PunchPosY = 47;
			PunchPosZ = DefaultPunchPosZ;
		}
		if(isSpecialGameObject)
		{
			PunchPosX = SpecialHitPosition.x;
			PunchPosY = SpecialHitPosition.y;
			PunchPosZ = SpecialHitPosition.z;
		}
		float xDis = PunchPosX - ThrowPosition.x;
		float zDis = PunchPosZ - ThrowPosition.z;
		// t is the moment the vertical speed reaches zero. Setting YInitSpeed to t·g makes y(T)
		// equal PunchPosY under y = y0 + v·t − g·t²/2.
		float t = TotalflyingTime / 2 - (ThrowPosition.y - PunchPosY) / (GravityY * TotalflyingTime); // 求解的时间
		// Solves x(T) = PunchPosX with the wind acceleration included. For T = 1, start x 12 and
		// target −18, XInitSpeed = (−30 − 30) / 1 = −60, and 12 − 60 + 60/2 = −18.
		XInitSpeed = (xDis - WindVelocityX * TotalflyingTime * TotalflyingTime / 2) / TotalflyingTime;
		YInitSpeed = t * GravityY;
		ZInitSpeed = (zDis - WindVelocityZ * TotalflyingTime * TotalflyingTime / 2) / TotalflyingTime;

		// Flight time is measured from this music time, so each call restarts the clock and
		// launches the throw as FlyState 1.
		lastMusicTime = gameController.getCurrentPlayTime();
		throwFlyTime = 0;
		FlyState = 1;
	}

	public override void ChangeToAccuratePunch()
	{
		// A positive offsetTime means the hit came before accurateBeatTime; the three branches
		// only change the log message.
		var offsetTime = accurateBeatTime - gameController.getCurrentPlayTime();
		if(offsetTime > minAccutateBeatTime / 2)
		{
			Debug.Log("准确击中 偏前");
		}
		else if(offsetTime < -minAccutateBeatTime / 2)
		{
			Debug.Log("准确击中偏后");
		}
		else
		{
			Debug.Log("准确击中");
		}
		punchFlytime = 0;
		// The punch arc starts from wherever the note is when struck, not from the planned punch
		// point.
		RealHitPosition = this.transform.position;
		FlyState = 2;
	}
	public override void ChangeAccuratePunchNotOffset()
	{
		Debug.Log("准确击中");
		punchFlytime = 0;
		FlyState = 2;
		RealHitPosition = this.transform.position;
		// Only special notes get new values here: gravity of 45/T², plus speeds that carry the
		// note from the hit point to SpecialHidePosition in three beats. Other notes keep using
		// the fixed accurate-punch constants.
		if(isSpecialGameObject)
		{
			GravityY = 45/TotalflyingTime/TotalflyingTime;
			float t = oneBeatTime * 3;
			float xDis = SpecialHidePosition.x - RealHitPosition.x;
			float zDis = SpecialHidePosition.z - ThrowPosition.z;
			float t2 = t / 2 - (RealHitPosition.y - SpecialHidePosition.y) / (GravityY * t); // 求解的时间
			XInitSpeed = xDis / t;
			YInitSpeed = t2 * GravityY;
			ZInitSpeed = zDis / t;
		}
	}

	public override void ChangeToNoneAccuratePunch()
	{
		var offsetTime = accurateBeatTime - gameController.getCurrentPlayTime();
		if(offsetTime > 0)
		{
			Debug.Log("不准确偏前");
		}
		else
		{
			Debug.Log("不准确偏后");
		}
		punchFlytime = 0;
		RealHitPosition = this.transform.position;
		FlyState = 3;
	}

	void Update()
	{
		UpdateNotePosition();
		CheckIfDestroy();
	}

	void UpdateNotePosition()
	{
		// A pause returns before anything is updated, lastMusicTime included.
		if(gameController.isTakePause)
			return;
		
		float frameTime = gameController.GetOneFrameTime();
		float currentPlayTime = gameController.getCurrentPlayTime();
		float deltaMusicTime = currentPlayTime - lastMusicTime;
		// When the music clock has not moved this frame, the note still advances by one frame
		// time. Any time it runs ahead of the music, after spending credit saved in OffsetTime, is
		// booked in TotalDeltaTime.
		if(deltaMusicTime <= 0)
		{
			deltaMusicTime = frameTime;
			OffsetTime -= deltaMusicTime;
			if(OffsetTime < 0)
			{
				TotalDeltaTime += Mathf.Abs(OffsetTime);
				OffsetTime = 0;
			}
		}
		else
		{
			// Without a prior stall, the raw music step is used as it is. After a stall, the time
			// already advanced is subtracted, steps of 0.02 s or more are capped with the excess
			// saved in OffsetTime, and steps of 0.01 s or less are raised to one frame time. For
			// example, with frameTime 0.016 a stalled frame books 0.016; if the music then jumps
			// 0.040, the step becomes 0.024, is capped to 0.02, and 0.004 goes to OffsetTime.
			if(TotalDeltaTime > 0)
			{
				deltaMusicTime -= TotalDeltaTime;
				TotalDeltaTime = 0;
				if(deltaMusicTime >= _maxframe)
				{
					OffsetTime += (deltaMusicTime - _maxframe);
					deltaMusicTime = _maxframe;
				}
				else if(deltaMusicTime <= 0.01f)
				{
					float OffsetTimeAll = (frameTime - deltaMusicTime);
					if(OffsetTime >= OffsetTimeAll)
					{
						deltaMusicTime = frameTime;
						OffsetTime -= OffsetTimeAll;
					}
					else
					{
						float OffsetTime2 = OffsetTime + deltaMusicTime;
						if(OffsetTime2 < frameTime)
						{
							TotalDeltaTime += (frameTime - OffsetTime2);
						}
						deltaMusicTime = frameTime;
						OffsetTime = 0;
					}
				}
			}
		}
		lastMusicTime = currentPlayTime;
		// While the music is stopped, the engine frame time drives the flight instead.
		if(!gameController.GetMusicPlaying())
			deltaMusicTime = UnityEngine.Time.deltaTime;

		if(FlyState == 0)
		{
			throwFlyTime = 0;
			punchFlytime = 0;
		}
		else if(FlyState == 1)
		{
			throwFlyTime += deltaMusicTime; // 获取飞行的累积时间
			float newX;
			float newY;
			float newZ;
			if(isSpecialGameObject)
			{
				// In state 1 a special note keeps its x and z and moves only vertically.
				newX = ThrowPosition.x;
				newY = ThrowPosition.y + YInitSpeed * throwFlyTime - GravityY * throwFlyTime * throwFlyTime / 2;
				newZ = ThrowPosition.z;
			}
			else
			{
				// Position is evaluated in closed form at the accumulated time rather than
				// stepped, so an uneven time step cannot push the note off its arc.
				newX = ThrowPosition.x + XInitSpeed * throwFlyTime + WindVelocityX * throwFlyTime * throwFlyTime / 2;
				newY = ThrowPosition.y + YInitSpeed * throwFlyTime - GravityY * throwFlyTime * throwFlyTime / 2;
				newZ = ThrowPosition.z + ZInitSpeed * throwFlyTime + WindVelocityZ * throwFlyTime * throwFlyTime / 2;
			}
			Vector3 newPosition = new Vector3(newX, newY, newZ);
			transform.position = newPosition;
			Shadow.position = new Vector3(transform.position.x, 0, transform.position.z); // 阴影的y固定
			// Spin uses real frame time, so it keeps its pace whatever the music step is.
			RealBody.Rotate(0, 0, RotateSpeed * Time.deltaTime);// 自旋转
		}
		else if(FlyState == 2)
		{
			punchFlytime += deltaMusicTime; // 获取飞行的累积时间
			float newX;
			float newY;
			float newZ;
			if(isSpecialGameObject)
			{
				// Uses the speeds solved in ChangeAccuratePunchNotOffset, with no wind.
				newX = RealHitPosition.x + XInitSpeed * punchFlytime;
				newY = RealHitPosition.y + YInitSpeed * punchFlytime - GravityY * punchFlytime * punchFlytime / 2;
				newZ = RealHitPosition.z + ZInitSpeed * punchFlytime;
			}
			else
			{
				// The wind term is subtracted here, slowing the forward x motion. Z stays put
				// because accuratePunchSpeedZ is zero.
				newX = RealHitPosition.x + accuratePunchSpeedX * punchFlytime - WindVelocityX * punchFlytime * punchFlytime / 2;
				newY = RealHitPosition.y + accuratePunchSpeedY * punchFlytime - GravityY * punchFlytime * punchFlytime / 2;
				newZ = RealHitPosition.z + accuratePunchSpeedZ * Time.deltaTime;
			}
			Vector3 newPosition = new Vector3(newX, newY, newZ);
			transform.position = newPosition;
			Shadow.position = new Vector3(transform.position.x, 0, transform.position.z); // 阴影的y固定
			RealBody.Rotate(0, 0, RotateSpeedAfterPunch * Time.deltaTime);// 自旋转
		}
		else if(FlyState == 3)
		{
			punchFlytime += deltaMusicTime;
			float newX;
			float newY;
			float newZ;
			// Special and ordinary notes follow the same weak-hit arc.
			if(isSpecialGameObject)
			{
				newX = RealHitPosition.x + noneAccuratePunchSpeedX * punchFlytime - WindVelocityX * punchFlytime * punchFlytime / 2;
				newY = RealHitPosition.y + noneAccuratePunchSpeedY * punchFlytime - GravityY * punchFlytime * punchFlytime / 2;
				newZ = RealHitPosition.z + noneAccuratePunchSpeedZ * Time.deltaTime;
			}
			else
			{
				newX = RealHitPosition.x + noneAccuratePunchSpeedX * punchFlytime - WindVelocityX * punchFlytime * punchFlytime / 2;
				newY = RealHitPosition.y + noneAccuratePunchSpeedY * punchFlytime - GravityY * punchFlytime * punchFlytime / 2;
				newZ = RealHitPosition.z + noneAccuratePunchSpeedZ * Time.deltaTime;
			}
			Vector3 newPosition = new Vector3(newX, newY, newZ);
			transform.position = newPosition;
			Shadow.position = new Vector3(transform.position.x, 0, transform.position.z); // 阴影的y固定
			RealBody.Rotate(0, 0, RotateSpeedAfterPunch * Time.deltaTime);// 自旋转
		}
	}

	void CheckIfDestroy()
	{
		// Notes in state 0 are skipped. Setting that state below stops a landed note from
		// scheduling Destroyself again every frame.
		if(FlyState != 0)
		{            
			if(isSpecialGameObject)
			{
				// Special notes are removed on time alone, each bursting first: three beats after
				// accurateBeatTime once struck accurately, one beat after a weak hit, and at
				// deadlineTime if never hit.
				if(FlyState == 2)
				{
					if(gameController.getCurrentPlayTime() > accurateBeatTime + oneBeatTime * 3)
					{
						Creat_ParticleBomb();
						Invoke("Destroyself", 0f);
					}
				}
				else if(FlyState == 3)
				{
					if(gameController.getCurrentPlayTime() > accurateBeatTime + oneBeatTime)
					{
						Creat_ParticleBomb();
						Invoke("Destroyself", 0f);
					}
				}
				else if(FlyState == 1)
				{
					if(gameController.getCurrentPlayTime() > deadlineTime)
					{
						Creat_ParticleBomb();
						Invoke("Destroyself", 0f);
					}
				}
			}
			else
			{
				// A landed note (y at or below 5) stops, its shadow returns under it, and it
				// lingers for two beats. A note that has passed x 130 goes at once.
				if(transform.position.y <= 5)
				{
					FlyState = 0;
					Shadow.localPosition = new Vector3(0, -0.4f, 0); // 阴影的y固定
					Invoke("Destroyself", oneBeatTime * 2);
				}
				if(transform.position.x > 130)
				{
					FlyState = 0;
					Invoke("Destroyself", 0f);
				}
			}
		}
	}
	// 创建特殊音符爆炸的特效
	GameObject particleBomb;
	void Creat_ParticleBomb()
	{
		// 守护在喷泉的前面
		Vector3 newPosition = (gameObject.transform.position + new Vector3(-10, 0, -10));
		// Z is capped at 99 whenever it would reach 100 or more.
		newPosition = newPosition.z >= 100 ? new Vector3(newPosition.x, newPosition.y, 99) : newPosition;
		// Each note creates one effect object on first use, then moves and reactivates it on later
		// bursts.
		if(particleBomb == null)
		{
			particleBomb = Instantiate(gameController.ParticleBomb, newPosition, Quaternion.identity);
		}
		else
		{
			particleBomb.transform.position = newPosition;

			particleBomb.SetActive(true);
		}
	}

	public override void Destroyself()
	{
		// Clears per-flight state before the note returns to the pool. Its next
		// PopulateInitialValues then starts from the default punch coordinates, with no leftover
		// time correction, as an ordinary note.
		PunchPosX = -18;
		PunchPosY = 47;
		PunchPosZ = DefaultPunchPosZ;

		PoolMgr.Instance().ReturnNoteToPool(this);
		Shadow.gameObject.SetActive(false);
		TotalDeltaTime = 0;
		OffsetTime = 0;
		isSpecialGameObject = false;
		this.gameObject.SetActive(false);
	}

	void UpdateNotePromptColor()
	{
		// A positive offset means before the beat. The ball glows red within minAccutateBeatTime,
		// green up to minDeviationBeatTime on either side, and white beyond that.
		float offset = accurateBeatTime - gameController.getCurrentPlayTime();
		float absoffset = Mathf.Abs(offset);
		// 偏移小于最小偏移值
		if(absoffset <= minAccutateBeatTime)
		{
			this.transform.Find("Ball").GetComponent<MeshRenderer>().material.SetColor("_Illum", Color.red);
		}
		// 偏移时间位于最小偏移误差范围内
		else if(absoffset <= minDeviationBeatTime)
		{
			// 超前打击
			if(offset > 0)
			{
				this.transform.Find("Ball").GetComponent<MeshRenderer>().material.SetColor("_Illum", Color.green);
			}
			// 超后打击
			else
			{
				this.transform.Find("Ball").GetComponent<MeshRenderer>().material.SetColor("_Illum", Color.green);
			}
		}
		else
		{
			this.transform.Find("Ball").GetComponent<MeshRenderer>().material.SetColor("_Illum", Color.white);
		}
	}
}
