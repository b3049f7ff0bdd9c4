/*
 * Tests whether a point lies inside a triangle by checking that the cross products of the
 * point-to-vertex vectors, taken in vertex order, all point the same way as the triangle normal.
 */
using UnityEngine;

public static class Tools
{
    public static bool IsPointInsideTriangle(ref Vector3 point, ref Vector3 triangle0, ref Vector3 triangle1, ref Vector3 triangle2) 
    {
        // The normal's direction follows the vertex order, so the overload below stays consistent
        // whichever winding is passed.
        Vector3 triangleNormal = Vector3.Cross(triangle1 - triangle0, triangle2 - triangle0);
        return IsPointInsideTriangle(ref point, ref triangle0, ref triangle1, ref triangle2, ref triangleNormal);
    }

    public static bool IsPointInsideTriangle(ref Vector3 point, ref Vector3 triangle0, ref Vector3 triangle1, ref Vector3 triangle2, ref Vector3 triangleNormal) 
    {
        //检查是否组成三角形，不然点肯定不在内部，同时法线方向也不正确
        //一起检查，计算出叉积，如果为零，则不是三角形
        var vec3 = Vector3.Cross(triangle1 - triangle0, triangle2 - triangle0);
        // Collinear or coincident vertices give a zero cross product, so degenerate triangles
        // always report false.
        if (vec3 == Vector3.zero) {
            return false;
        }
        //计算向量
        Vector3 p0p = triangle0 - point;
        Vector3 p1p = triangle1 - point;
        // Example: for triangle (0,0,0),(1,0,0),(0,1,0) with normal (0,0,1), point (0.2,0.2,0)
        // gives a first cross z of 0.2, which is positive.
        Vector3 p2p = triangle2 - point;
        //按照三角形的点顺序计算叉积
        if (Vector3.Dot(Vector3.Cross(p0p, p1p), triangleNormal) < 0 ||
            Vector3.Dot(Vector3.Cross(p1p, p2p), triangleNormal) < 0 ||
            Vector3.Dot(Vector3.Cross(p2p, p0p), triangleNormal) < 0) {
            return false;
        }
        // A zero product on an edge passes the test, so edge points count as inside; nothing
        // checks that the point lies in the triangle's plane.
        return true;
    }
}
