/*
 * Exercises the effect scripts on objects built by hand or on scene 1 loaded through Fixture,
 * advancing time with EngineHost.Frame and EngineHost.Run, then asserting on layers, tags,
 * sorting, scale, object lifetimes, audio clips and visibility in the view.
 */
using UnityEngine;
using Xunit;

public class EffectsTests : Fixture
{
	[Fact]
	public void DeadCharacterMovesTheBodyToTheDeadLayerAndLetsItFall()
	{
		GameObject body = new GameObject("Body");
		// Kinematic at first, so the later assertion shows that DeadCharacter's first frame turned
		// physics back on.
		body.AddComponent<Rigidbody2D>().isKinematic = true;
		GameObject arm = new GameObject("Arm");
		arm.transform.parent = body.transform;
		SpriteRenderer sprite = arm.AddComponent<SpriteRenderer>();
		body.AddComponent<DeadCharacter>();
		EngineHost.Frame();
		Assert.Equal(LayerMask.NameToLayer("Dead"), body.layer);
		Assert.Equal(LayerMask.NameToLayer("Dead"), arm.layer);
		Assert.Equal("Finish", arm.tag);
		Assert.Equal("Character", sprite.sortingLayerName);
		Assert.Equal(-5, sprite.sortingOrder);
		Assert.False(body.GetComponent<Rigidbody2D>().isKinematic);
		EngineHost.Run(0.5f);
		// Starting at y = 0 with nothing below, half a second of free fall covers about 0.5 × 9.81
		// × 0.5² ≈ 1.23 units, so the body must pass -1.
		Assert.True(body.transform.position.y < -1);
	}

	[Fact]
	public void SortingScriptsSetOrderAndLayer()
	{
		SpriteRenderer first = new GameObject("First").AddComponent<SpriteRenderer>();
		first.gameObject.AddComponent<IncreaseSortingOrder>();
		SpriteRenderer second = new GameObject("Second").AddComponent<SpriteRenderer>();
		second.gameObject.AddComponent<IncreaseSortingOrder>();
		GameObject sparks = new GameObject("Sparks");
		sparks.AddComponent<ParticleSystem>();
		SpriteRenderer sparksRenderer = sparks.AddComponent<SpriteRenderer>();
		sparks.AddComponent<SetSortingLayer>().layerName = "fx";
		EngineHost.Frame();
		// Two renderers that each carry IncreaseSortingOrder are expected to end up 1000 apart.
		Assert.Equal(first.sortingOrder + 1000, second.sortingOrder);
		Assert.Equal("fx", sparksRenderer.sortingLayerName);
		Assert.Equal(100, sparksRenderer.sortingOrder);
	}

	[Fact]
	public void AnExplosionFacesThePlayersWay()
	{
		Load(1);
		Player.transform.localScale = new Vector3(-1, 1, 1);
		// The prefab is reached through the Enemy that scene 1's spawner refers to; the player was
		// flipped first so the new explosion can copy its facing.
		Transform explosion = Object.Instantiate(Find<WaveScript>("Enemy Spawner").enemy.GetComponent<Enemy>().explosion, Vector3.zero, Quaternion.identity) as Transform;
		EngineHost.Frame();
		Assert.Equal(-1, explosion.localScale.x);
	}

	[Fact]
	public void AnimationEventsRemoveTheirObjects()
	{
		GameObject puff = new GameObject("Puff");
		puff.AddComponent<Destroyer>();
		GameObject flash = new GameObject("Flash");
		flash.AddComponent<Destroyer>();
		puff.SendMessage("DestroyOnWait");
		flash.SendMessage("DestroyGameObject");
		EngineHost.Frame();
		Assert.False(flash);
		// Taken together, the two Run calls put DestroyOnWait's delay between 0.25 and 0.35
		// seconds, while DestroyGameObject acts within one frame.
		EngineHost.Run(0.25f);
		Assert.True(puff);
		EngineHost.Run(0.1f);
		Assert.False(puff);
	}

	[Fact]
	public void SoundEventsSwitchTheClipAsTheStateAllows()
	{
		Load(1);
		PlayerSoundController sound = Player.GetComponent<PlayerSoundController>();
		AudioSource source = Player.GetComponent<AudioSource>();
		Player.SendMessage("OnWalking");
		Assert.Same(sound.walking, source.clip);
		Assert.True(source.isPlaying && source.loop);
		// While grounded, jump and fly events must leave the walking clip in place, and only
		// OnWait stops playback.
		InputManager.isGrounded = true;
		sound.OnJumping();
		Assert.Same(sound.walking, source.clip);
		sound.OnFlying();
		Assert.Same(sound.walking, source.clip);
		sound.OnWait();
		Assert.False(source.isPlaying);
		sound.OnWalking();
		Assert.True(source.isPlaying);

		InputManager.isGrounded = false;
		sound.OnJumping();
		Assert.Same(sound.jumping, source.clip);
		Assert.False(source.loop);
		InputManager.flying = true;
		sound.OnWalking();
		Assert.Same(sound.jumping, source.clip);
		sound.OnFlying();
		Assert.Same(sound.flying, source.clip);
	}

	[Fact]
	public void ARendererIsVisibleOnlyInsideTheView()
	{
		Load(1);
		Renderer renderer = GameObject.Find("Score Target").AddComponent<SpriteRenderer>();
		Assert.True(renderer.IsVisibleFrom(Camera.main));
		// Whether these points count as inside depends on scene 1's camera and on the stub's
		// bounds, which take their size from the object's scale.
		renderer.transform.position = new Vector3(9.5f, 0);
		Assert.False(renderer.IsVisibleFrom(Camera.main));
		renderer.transform.position = new Vector3(9.3f, 5.3f);
		Assert.True(renderer.IsVisibleFrom(Camera.main));
	}
}
