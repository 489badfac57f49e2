using UnityEngine;

/// <summary>
/// Handler for laser gun
/// </summary>
public class Etch : MonoBehaviour {
    public LayerMask lm;
    public Color burnColor;         //sandbox color
    public int burnThickness;       //radial size of burn mark

    public GameObject laserStart;   //base of its line renderer

    private Vector2 prevCoord;      //previous pixel coordinate
    private bool interpolate = false; //interpolate drawing
    private LineRenderer ln;        //line renderer

    private Vector3 startPoint;
    private Vector3 endPoint;

    private void Start()
    {
        ln = GetComponent<LineRenderer>();
        // Both ends start at the muzzle, so the line has zero length and is invisible until
        // something is hit.
        ln.SetPosition(0, laserStart.transform.position);
        ln.SetPosition(1, laserStart.transform.position);
    }
	
    /// <summary>
    /// Render line drawer and materials with colour feathering
    /// </summary>
	public void Laser() {
        // Collapses the beam each call; it only gets a length below when the ray hits a layer in
        // lm.
        ln.SetPosition(0, laserStart.transform.position);
        ln.SetPosition(1, laserStart.transform.position);

        //if the player hits
        if (Input.GetMouseButton(0))
        {
            RaycastHit hit;
            // Gets the target from where the ray hit
            Ray hitpoint = Camera.main.ScreenPointToRay(Input.mousePosition);
            
            //we are making sure hit only works with walls
            if (Physics.Raycast(hitpoint, out hit, Mathf.Infinity, lm))
            {
                //the variables for what we hit
                var material = hit.collider.GetComponent<EtchMaterial>();
                var visual = hit.collider.GetComponent<Renderer>();
                var meshcollider = hit.collider as MeshCollider;

                //checking if we actually hit something
                if (material != null && visual != null &&
                    visual.sharedMaterial != null && visual.sharedMaterial.mainTexture != null && 
                    meshcollider != null)
                {
                    //texture we hit
                    var texture = material.mainMaterial.mainTexture as Texture2D;

                    //coordinates of what we hit uv[0]
                    Vector2 pixelCoord = hit.textureCoord;

                    //paints wall  //draws actual line 
                    texture.SetPixel((int)(pixelCoord.x * texture.width), (int)(pixelCoord.y * texture.height), burnColor);
                    
                    //if we're not stopping we want to keep drawing, starting from the coordinate that you last paint and draw to the last coordinate
                    if (interpolate)
                    {
                        //x coord        300                       300-0 prevX
                        float dx = (pixelCoord.x * texture.width) - prevCoord.x;
                        float dy = (pixelCoord.y * texture.height) - prevCoord.y;

                        //if we are moving a LOT horizontally , shooting on a sphere for example
                        if (Mathf.Abs(dx) >= Mathf.Abs(dy))
                        {   //increment horizontally                     -300 --> 300
                            for (int i = 0; i <= Mathf.Abs(dx); i++)
                            {                                                      //-2 -1 0 1 2  to add thickness
                                // Each step stamps a square (2 * burnThickness + 1) pixels wide; a
                                // thickness of 2 gives 5 by 5 = 25 pixels.
                                for (int j = -burnThickness; j <= burnThickness; j++) //thickness horizontal
                                    for (int k = -burnThickness; k <= burnThickness; k++)//thickness vertical
                                    {     //sign determines + or -, lets you know which way you need to draw   positive draw this, go ok negative draw in the opposite spot
                                          //dy/dx incrementing up which way to go in y    slope in ever increasing i
                                        // A still pointer (dx and dy both 0) has no slope and stamps in place.
                                        texture.SetPixel((int)(prevCoord.x + Mathf.Sign(dx) * i + k), (int)(prevCoord.y + (dx == 0 ? 0 : dy / Mathf.Abs(dx)) * i + j), burnColor);
                                    }
                            }
                        }
                        //if we are moving a LOT vertically,, shooting on a sphere for example
                        if (Mathf.Abs(dx) < Mathf.Abs(dy))
                        {   //increment vertically
                            // With dx equal to dy, only the first branch runs, because the first
                            // test uses >= and this one uses <.
                            for (int i = 0; i <= Mathf.Abs(dy); i++)
                            {
                                for (int j = -burnThickness; j <= burnThickness; j++)
                                    for (int k = -burnThickness; k <= burnThickness; k++)
                                    {     
                                        texture.SetPixel((int)(prevCoord.x + dx / Mathf.Abs(dy) * i + k), (int)(prevCoord.y + Mathf.Sign(dy) * i + j), burnColor);
                                    }
                            }
                        }
                    }
                    else
                    {
                        // Only the first hit of a stroke sets the start point; the end point
                        // follows every hit.
                        startPoint = hit.point; //guns start point
                    }

                    endPoint = hit.point; //guns end point

                    //apply colour //save colour
                    texture.Apply();
                    //save previous state, for interpolation
                    prevCoord.x = pixelCoord.x * texture.width;
                    prevCoord.y = pixelCoord.y * texture.height;
                    //iterpolate
                    interpolate = true;
                }
                //draw line on framerate, draws at 60 fps
                ln.SetPosition(1, hit.point);
            } 
        }
        else
        {
            //if we get a mouseup or stop clicking dont draw anymore and dont interpolate
            StopLaser();   
        }
	}

    /// <summary>
    /// on mouse up this happens
    /// this ends the interpolation
    /// </summary>
    public void StopLaser()
    {
        // The next hit starts a new stroke instead of being joined to the end of the last one.
        interpolate = false;
    }

    /// <summary>
    /// Returns the start and end points of the burn
    /// </summary>
    /// <returns></returns>
    public Vector3[] StopAndStartPoints()
    {
        Vector3[] points = new Vector3[2];

        points[0] = startPoint;
        points[1] = endPoint;


        return points;
    }
}
