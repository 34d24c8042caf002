<?xml version="1.0" encoding="utf-8"?>
<!--
  Lays out the tests of a saved ACC certificate (the *.AccXml file: the classic ACC certificate as its
  XmlSerializer writes it, root AccCertificate) as AccTests (the *.msxtests shape AccTestsDeserializer reads).
  A test's id is the TestId of its graph; the error of indication tests have no graph of their own, so they
  take the id of the certificate's error of indication graph.
-->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" encoding="utf-8" indent="no"/>

  <xsl:template match="/*">
    <AccTests CertificateId="{CertificateId}" Substitution="{UseSubstitutionMethod = 'true'}"
              Changeover="{SelectedDisplayMode = 'Changeover'}" UseCmv="{UseCmv = 'true'}">
      <xsl:if test="not(UseUnknownSmallestNetWeight = 'true') and string(SmallestNetWeight/Actual) != ''">
        <xsl:attribute name="Snw"><xsl:value-of select="SmallestNetWeight/Actual"/></xsl:attribute>
      </xsl:if>
      <Repeatability>
        <xsl:for-each select="Repeatability/RepeatabilityTests/*">
          <RepTest Id="{RepeatabilityGraph/TestId}">
            <xsl:apply-templates select="TestLoad|Cmv" mode="value"/>
            <xsl:for-each select="RepeatabilityReadings/*">
              <xsl:apply-templates select="RepeatabilityAsFound[not(NotPerformed = 'true')]" mode="reading">
                <xsl:with-param name="phase">AsFound</xsl:with-param>
              </xsl:apply-templates>
              <xsl:apply-templates select="RepeatabilityAsLeft[not(NotPerformed = 'true')]" mode="reading">
                <xsl:with-param name="phase">AsLeft</xsl:with-param>
              </xsl:apply-templates>
            </xsl:for-each>
            <xsl:apply-templates select="RepeatabilityWeightsSelected/*/WeightDetails/*" mode="weight"/>
          </RepTest>
        </xsl:for-each>
      </Repeatability>
      <Eccentricity>
        <xsl:for-each select="Eccentricity/EccentricityTests/*">
          <EccTest Id="{EccentricityGraph/TestId}" Shape="{PlatterShape}" Receptor="{LoadReceptorLoation}" UsesTare="{UsesTare = 'true'}">
            <xsl:apply-templates select="TestLoad|Cmv" mode="value"/>
            <xsl:for-each select="EccentricityReadings/*">
              <xsl:apply-templates select="EccentricityAsFound" mode="reading">
                <xsl:with-param name="phase">AsFound</xsl:with-param>
                <xsl:with-param name="platterLoc" select="TestPoint"/>
              </xsl:apply-templates>
              <xsl:apply-templates select="EccentricityAsLeft" mode="reading">
                <xsl:with-param name="phase">AsLeft</xsl:with-param>
                <xsl:with-param name="platterLoc" select="TestPoint"/>
              </xsl:apply-templates>
            </xsl:for-each>
            <xsl:apply-templates select="EccentricityWeightsSelected/*/WeightDetails/*" mode="weight"/>
          </EccTest>
        </xsl:for-each>
      </Eccentricity>
      <Linearity DecreasingMeasurements="{ErrorOfIndicationOptions/PerformDecreasingMeasurements = 'true'}">
        <xsl:variable name="linTestId" select="EoiGraph/TestId"/>
        <xsl:for-each select="ErrorOfIndication/ErrorOfIndicationTests/*">
          <LinTest Id="{$linTestId}">
            <xsl:for-each select="ErrorOfIndicationReadings/*">
              <Point IsDecreasing="{IsDecreasing = 'true'}">
                <xsl:apply-templates select="TestLoad|Tare[string(Actual) != '']|Cmv" mode="value"/>
                <xsl:apply-templates select="ErrorOfIndicationAsFound[string(Value/Actual) != '']" mode="indication">
                  <xsl:with-param name="name">AsFound</xsl:with-param>
                </xsl:apply-templates>
                <xsl:apply-templates select="ErrorOfIndicationAsLeft[string(Value/Actual) != '']" mode="indication">
                  <xsl:with-param name="name">AsLeft</xsl:with-param>
                </xsl:apply-templates>
                <xsl:apply-templates select="ErrorOfIndicationWeightsSelected/*/WeightDetails/*" mode="weight"/>
              </Point>
            </xsl:for-each>
          </LinTest>
        </xsl:for-each>
      </Linearity>
    </AccTests>
  </xsl:template>

  <!-- A shown value (NumberDisplay): its value and format; an unset value reads as 0, as NumberDisplay's does. -->
  <xsl:template match="*" mode="value">
    <xsl:element name="{local-name()}">
      <xsl:call-template name="numeric">
        <xsl:with-param name="value" select="."/>
      </xsl:call-template>
    </xsl:element>
  </xsl:template>

  <xsl:template match="*" mode="indication">
    <xsl:param name="name"/>
    <xsl:element name="{$name}">
      <xsl:call-template name="numeric">
        <xsl:with-param name="value" select="Value"/>
      </xsl:call-template>
    </xsl:element>
  </xsl:template>

  <!-- A reading of a stage; readings without a value are left out. -->
  <xsl:template match="*" mode="reading">
    <xsl:param name="phase"/>
    <xsl:param name="platterLoc"/>
    <xsl:if test="string(Value/Actual) != ''">
      <Reading Phase="{$phase}">
        <xsl:if test="string($platterLoc) != ''">
          <xsl:attribute name="PlatterLoc"><xsl:value-of select="$platterLoc"/></xsl:attribute>
        </xsl:if>
        <xsl:call-template name="numeric">
          <xsl:with-param name="value" select="Value"/>
        </xsl:call-template>
      </Reading>
    </xsl:if>
  </xsl:template>

  <xsl:template name="numeric">
    <xsl:param name="value"/>
    <xsl:attribute name="Actual">
      <xsl:choose>
        <xsl:when test="string($value/Actual) != ''"><xsl:value-of select="$value/Actual"/></xsl:when>
        <xsl:otherwise>0</xsl:otherwise>
      </xsl:choose>
    </xsl:attribute>
    <xsl:if test="string($value/@Format) != ''">
      <xsl:attribute name="Format"><xsl:value-of select="$value/@Format"/></xsl:attribute>
    </xsl:if>
  </xsl:template>

  <!-- A weight of a set (WeightEquipment's WeightDetail) that the test load used. -->
  <xsl:template match="*" mode="weight">
    <Weight WeightSetNumber="{../../EquipmentNumber}" Nominal="{Nominal/Actual}" Uom="{NominalUom}">
      <xsl:if test="string(Conventional/Actual) != ''">
        <xsl:attribute name="Conventional"><xsl:value-of select="Conventional/Actual"/></xsl:attribute>
      </xsl:if>
    </Weight>
  </xsl:template>
</xsl:stylesheet>
