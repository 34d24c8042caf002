<?xml version="1.0" encoding="utf-8"?>
<!--
  Lays out the weight sets of a saved ACC certificate (the *.AccXml file: the classic ACC certificate as its
  XmlSerializer writes it) as the WeightSetDtoCollection of WeightSetImportModel.xsd: each selected weight set
  (WeightEquipment) with its weights, the certificate's CMV use, model version and whether it was completed.
-->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" encoding="utf-8" indent="no"/>

  <xsl:template match="/*">
    <WeightSetDtoCollection UseCmv="{UseCmv = 'true'}" FromCompleted="{Complete = 'true'}">
      <xsl:if test="@*[local-name() = 'modelVersion']">
        <xsl:attribute name="ModelVersion"><xsl:value-of select="@*[local-name() = 'modelVersion']"/></xsl:attribute>
      </xsl:if>
      <xsl:for-each select="SelectedWeights/*">
        <WeightSetDto number="{EquipmentNumber}" type="{WeightSetType}" weightSystem="{WeightSystem}" class="{Class}"
                      certNo="{CertificateNumber}" lab="{CalibrationLab}" descr1="{Description1}" descr2="{Description2}"
                      primary="{IsPrimary = 'true'}">
          <xsl:if test="string(DateOfIssue) != ''">
            <xsl:attribute name="issued"><xsl:value-of select="DateOfIssue"/></xsl:attribute>
          </xsl:if>
          <xsl:if test="string(CalibrationDue) != ''">
            <xsl:attribute name="calibrationDue"><xsl:value-of select="CalibrationDue"/></xsl:attribute>
          </xsl:if>
          <Weights>
            <xsl:for-each select="WeightDetails/*">
              <Weight order="{Order}" description="{Description}" nominal="{Nominal/Actual}" uom="{NominalUom}"
                      weightBasket="{IsWeightBasket = 'true'}">
                <xsl:if test="string(Conventional/Actual) != ''">
                  <xsl:attribute name="conventional"><xsl:value-of select="Conventional/Actual"/></xsl:attribute>
                </xsl:if>
                <xsl:attribute name="uncertainty">
                  <xsl:choose>
                    <xsl:when test="string(Uncertainty/Actual) != ''"><xsl:value-of select="Uncertainty/Actual"/></xsl:when>
                    <xsl:otherwise>0</xsl:otherwise>
                  </xsl:choose>
                </xsl:attribute>
                <xsl:attribute name="tolerance">
                  <xsl:choose>
                    <xsl:when test="string(Tolerance/Actual) != ''"><xsl:value-of select="Tolerance/Actual"/></xsl:when>
                    <xsl:otherwise>0</xsl:otherwise>
                  </xsl:choose>
                </xsl:attribute>
              </Weight>
            </xsl:for-each>
          </Weights>
        </WeightSetDto>
      </xsl:for-each>
    </WeightSetDtoCollection>
  </xsl:template>
</xsl:stylesheet>
