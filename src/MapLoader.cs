/*
 * Sets up physics collision rules when the game scene starts, then spawns the player's command
 * ship for a new game. Ship layers are 28 to 31 (see ShipController.getLayer) and projectile
 * layers are four lower, 24 to 27. These calls keep projectiles from hitting layer 8 or each
 * other, and from hitting their own team's ships when friendly fire is off.
 */
using UnityEngine;

public class MapLoader : MonoBehaviour
{
    private void Start()
    {
        //Hunter-Friendly
        Physics.IgnoreLayerCollision(24, 8, true);
        Physics.IgnoreLayerCollision(25, 8, true);
        Physics.IgnoreLayerCollision(26, 8, true);
        Physics.IgnoreLayerCollision(27, 8, true);

        //Hunter-Enemy
        Physics.IgnoreLayerCollision(24, 24, true);
        Physics.IgnoreLayerCollision(25, 25, true);
        Physics.IgnoreLayerCollision(26, 26, true);
        Physics.IgnoreLayerCollision(27, 27, true);
        Physics.IgnoreLayerCollision(24, 25, true);
        Physics.IgnoreLayerCollision(24, 26, true);
        Physics.IgnoreLayerCollision(24, 27, true);
        Physics.IgnoreLayerCollision(25, 26, true);
        Physics.IgnoreLayerCollision(25, 27, true);
        Physics.IgnoreLayerCollision(26, 27, true);

        /**
         * NEW COLLISION FORMAT:
         * 
         * IgnoreLayerCollision
         * 24	25	26	27	28	29  30  31
         * 8	n/a	n/a	n/a
         * 	    24	n/a	n/a
         * 		    25	n/a
         * 			    26
         * 				    27
         * 					    24('own' layer colour)
         * 						    25
         * 							    26
         * 								    27
         */

        if(!SaveGame.current.allowFriendlyFire)
        {
            // Each call pairs a projectile layer with the ship layer four above it; for example,
            // team 1 projectiles on 24 are paired with team 1 ships on 28.
            Physics.IgnoreLayerCollision(24, 28, true);
            Physics.IgnoreLayerCollision(25, 29, true);
            Physics.IgnoreLayerCollision(26, 30, true);
            Physics.IgnoreLayerCollision(27, 31, true);
        }

        if(SaveGame.current.isNewGame)
        {
            // Requires command_ship_index to be a valid index into ship_types, as set by the main
            // menu.
            var ship = Instantiate(ShipTypes.current.ship_types[SaveGame.current.command_ship_index].shipPrefab, GameObject.Find("Ships").transform).GetComponent<ShipController>();
            ship.transform.position = Vector3.zero;
            ship.team_membership = ShipController.TEAM.TEAM1;
            ship.gameObject.AddComponent<CommandShipController>();
            Debug.Log("Started new Game with " + ShipTypes.current.ship_types[SaveGame.current.command_ship_index].ShipName);
        }
    }
}
