using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Player-side proximity tester. Receivers register per layer, and each Update checks the three
/// layers by distance rather than by physics.
/// </summary>
public class PlayerCollisionBroadcaster : MonoBehaviour {
	
	private const int STARTING_QUEUE_SIZE = 1024;
	
	public float radius = 1f; //this is the maximum radius -- we'll test against Items, NPCs all within this, and use this to transform our receiver layers
	public Vector3 offset;
	
	private List<PlayerCollisionReceiver>[] receivers;
	
	private Transform trans;
	
	//we need queues to keep track of current registrations & unregistrations
	private List<PlayerCollisionReceiver> receiversToRemove = new List<PlayerCollisionReceiver>(STARTING_QUEUE_SIZE);
	private List<PlayerCollisionReceiver> receiversToAdd = new List<PlayerCollisionReceiver>(STARTING_QUEUE_SIZE);
	/// <summary>
	/// True during the layer tests. Register and Unregister calls made from hit callbacks are
	/// queued, so the lists aren't changed while being iterated.
	/// </summary>
	private bool updating;
	
	private PlayerAvatar player;
	
	public void Initialize( PlayerAvatar player )
	{
		trans = transform;
		
		this.player = player;
		
		// One list per PlayerCollisionLayer, indexed by its int value, so layer values must be
		// 0..2.
		receivers = new List<PlayerCollisionReceiver>[ 3 ];
		for(int i=0;i<3;i++)
			receivers[i] = new List<PlayerCollisionReceiver>(STARTING_QUEUE_SIZE);
	}
	
	//we want to allow any object to be able to register and unregister -- we also need it to be queue based given the one main update that we
	//run through all our collision tests.
	public void Register( PlayerCollisionReceiver emitter )
	{
		if(!updating)
		{
			receivers[ (int)emitter.collisionLayer ].Add( emitter );
		}
		else
		{
			// Registering cancels a pending removal, so an unregister/register pair within one
			// update nets out.
			if(receiversToRemove.Contains(emitter))
				receiversToRemove.Remove(emitter);
			else
				receiversToAdd.Add( emitter );
		}
	}
	
	public void Unregister( PlayerCollisionReceiver emitter )
	{
		if(!updating)
		{
			List<PlayerCollisionReceiver> receiverList = receivers[ (int)emitter.collisionLayer ];
			
			//remove the emitter -- we do O(n) because we don't need to maintain any particular order and its pretty small data sets
			int index = receiverList.IndexOf(emitter);
			if( index >= 0 )
			{
				// Swaps in the last element before removing, which avoids shifting but changes the
				// order.
				receiverList[index] = receiverList[ receiverList.Count - 1 ];
				receiverList.RemoveAt( receiverList.Count - 1 );
			}
		}
		else
		{
			if(receiversToAdd.Contains(emitter))
				receiversToAdd.Remove(emitter);
			else
				receiversToRemove.Add( emitter );
		}
	}
	
	public void Update()
	{
		//idk if there might be some points in time where this might not get initialized before we enter update() 
		if (PauseManager.Pause)
			return;

		if(!player)
		   	return;
		
		if(!player.Alive)
			return;
		
		if (!player.physics.IsCharControllerEnabled ())
			return;

		updating = true;
		
		//collision test for each layer
		for( int i = 0; i < 3; i++ )
		{
			PlayerCollisionLayer layer = (PlayerCollisionLayer)i;
			switch(layer )
			{
			case PlayerCollisionLayer.Pickup:
				// The pickup layer uses the magnet radius, so it grows while the magnet is active.
				TestCollision( layer, player.magnet.MagentRadius, null );
				break;
			default:
				TestCollision( layer, radius, null );
				break;
			}
		}
		
		// Cleared before the flush so the queued calls apply directly instead of being queued
		// again.
		updating = false;
		
		//add & remove from our queues
		for( int i = 0; i < receiversToAdd.Count; i++ )
			Register( receiversToAdd[i] );
		
		receiversToAdd.Clear();
		
		for( int i = 0; i < receiversToRemove.Count; i++ )
			Unregister( receiversToRemove[ i ] );
		
		receiversToRemove.Clear();
	}
	
	public void TestCollision( PlayerCollisionLayer layer, float layerRadius, string tagFilter )
	{
		//get center offset
		Vector3 collPos = trans.TransformPoint(offset);
		
		//test for each receiver layer
		List<PlayerCollisionReceiver> layerReceivers = receivers[ (int)layer ];
		//iterate backwards so we can remove receivers easily during this
		for( int j = layerReceivers.Count - 1; j >= 0; j-- )
		{
			PlayerCollisionReceiver receiver = layerReceivers[j];
			
			// Destroyed or inactive receivers are skipped but stay in the list.
			if( !receiver || !receiver.gameObject.activeInHierarchy || ( !string.IsNullOrEmpty(tagFilter) && receiver.tag != tagFilter ) )
				continue;
			
			//test
			if( (receiver.position - collPos).sqrMagnitude < (layerRadius + receiver.radius) * (layerRadius + receiver.radius) )
			{
				//get our BaseItem / Avatar components, do the proper receiving function
				switch( layer )
				{
				case PlayerCollisionLayer.Item:
					BaseItem item = layerReceivers[j].GetComponent<BaseItem>();
					if(item)
						player.ItemHit( item, null );
					break;
				case PlayerCollisionLayer.Pickup:
					BaseItem item2 = layerReceivers[j].GetComponent<BaseItem>();
					if(item2)
						player.magnet.ItemPickedUp( item2, null);
					break;
				case PlayerCollisionLayer.NPC:
					Avatar avatar = layerReceivers[j].GetComponent<Avatar>();
					if(avatar)
						player.AvatarHit( avatar );
					break;
				}
			}
		}
	}
	
	public void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(transform.TransformPoint(offset), radius);
	}
}
