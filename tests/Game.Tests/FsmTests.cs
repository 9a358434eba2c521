/*
 * Builds a two-state machine for a chicken object, then checks that a transition the current Idle
 * state has no entry for keeps it in Idle, while its mapped transition moves it to Chase and
 * changes the animator's clip.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class FsmTests
	{
		[Fact]
		public void TransitionTheStateHoldsMovesTheMachineAndOneItLacksLeavesIt()
		{
			World.Fresh();
			var chicken = new GameObject("chicken");
			var sprite = chicken.AddComponent<tk2dSpriteAnimator>();
			var agent = chicken.AddComponent<NavMeshAgent>();
			var idle = new IdleState(10f, 3f, chicken);
			// Only Idle gets a transition, and CK_PlayerIsDead is mapped nowhere, so the first
			// PerformTransition below has no target.
			idle.AddTransition(Transition.CK_SawPlayerAvailable, StateID.Chase);
			var chase = new ChaseState(10f, 2f, 3f, 4f, agent, chicken);
			var fsm = new FSMSystem();
			fsm.AddState(idle);
			fsm.AddState(chase);

			fsm.PerformTransition(Transition.CK_PlayerIsDead);
			Assert.Equal(StateID.Idle, fsm.CurrentStateID);

			fsm.PerformTransition(Transition.CK_SawPlayerAvailable);
			Assert.Equal(StateID.Chase, fsm.CurrentStateID);
			Assert.Same(chase, fsm.CurrentState);
			Assert.Equal("chicken_basic_walk", sprite.CurrentClip.name);
		}
	}
}
