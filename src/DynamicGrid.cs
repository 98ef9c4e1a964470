/*
 * Builds a flat grid mesh in the local XZ plane on the given object. It adds a MeshFilter and
 * MeshRenderer when they are missing, reuses the filter's mesh if it has one, fills the vertices
 * and UVs row by row, and joins every cell with two triangles. Finally it fits the BoxCollider to
 * the plane.
 */
using UnityEngine;

public class DynamicGrid {
    public static void DynamicCreatePlane(int widthSegments, int lengthSegments, float width, float length, GameObject gameObj) {
        MeshFilter filter = gameObj.GetComponent<MeshFilter>();
        if (!filter) {
            gameObj.AddComponent(typeof(MeshFilter));
            filter = gameObj.GetComponent<MeshFilter>();
        }
        Mesh mesh;
        if (!filter.mesh) {
            mesh = new Mesh();
        }
        else {
            mesh = filter.mesh;
        }
        if (!gameObj.GetComponent<MeshRenderer>()) {
            gameObj.AddComponent(typeof(MeshRenderer));
        }

        mesh.name = gameObj.name;

        // Each axis has one more vertex than segments: 2 by 3 segments give 3 columns, 4 rows, 12
        // vertices and 2*3*6 = 36 indices.
        var columns = widthSegments + 1;
        var rows = lengthSegments + 1;
        var indexCount = widthSegments * lengthSegments * 6;
        var vertexCount = columns * rows;
        var vertices = new Vector3[vertexCount];
        var uvs = new Vector2[vertexCount];
        var triangles = new int[indexCount];
        var index = 0;
        var uvStepX = 1f / (widthSegments);
        var uvStepZ = 1f / (lengthSegments);
        var stepX = width / (widthSegments);
        var stepZ = length / (lengthSegments);
        // Rows run along z and columns along x, from the local origin corner. Vertex (i,j) lands
        // at index i*columns+j, and its UV spans 0 to 1 over the grid.
        for (float i = 0; i < rows; i++) {
            for (float j = 0; j < columns; j++) {
                vertices[index] = new Vector3(j * stepX, 0, i * stepZ);
                uvs[index++] = new Vector2(j * uvStepX, i * uvStepZ);
            }
        }
        index = 0;
        for (var k = 0; k < lengthSegments; k++) {
            for (var m = 0; m < widthSegments; m++) {
                // Each cell makes two triangles from its four corners. With 3 columns, cell (0,0)
                // uses 0,3,1 and 3,4,1.
                triangles[index] = (k * columns) + m;
                triangles[index + 1] = ((k + 1) * columns) + m;
                triangles[index + 2] = (k * columns) + m + 1;
                triangles[index + 3] = ((k + 1) * columns) + m;
                triangles[index + 4] = ((k + 1) * columns) + m + 1;
                triangles[index + 5] = (k * columns) + m + 1;
                index += 6;
            }
        }
        mesh.vertices = vertices;
        mesh.uv = uvs;
        mesh.triangles = triangles;
        mesh.RecalculateNormals();
        filter.sharedMesh = mesh;
        mesh.RecalculateBounds();
        mesh.Optimize();

        // An existing collider is resized to the plane, centred at half width and length with zero
        // height. A newly added one gets no size set here.
        if (gameObj.GetComponent<BoxCollider>()) {
            var collider = gameObj.GetComponent<BoxCollider>();
            collider.center = new Vector3(width / 2, 0, length / 2);
            collider.size = new Vector3(width, 0, length);
        }
        else {
            gameObj.AddComponent(typeof(BoxCollider));
        }
        gameObj.GetComponent<MeshFilter>().mesh = mesh;
    }
}
